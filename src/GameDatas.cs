public class GameDatas : SingletonCO<GameDatas>
{
    public GameSituation GamePhase;

    // The car of this client, set by its BuddyController.
    public BuddyController LocalPlayer;
}
