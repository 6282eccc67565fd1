public enum GameSituation
{
    WaitingPlayers,
    CountDown,
    Racing
}
