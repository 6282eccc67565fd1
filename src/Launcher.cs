using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class Launcher : MonoBehaviourPunCallbacks
{
    [SerializeField]
    private PlayerRace _playerPrefab;
    [SerializeField]
    private int _indexCar;
    [SerializeField]
    private float _countDownDuration;

    private PlayerRace _player;
    private float _countDown;

    void Start()
    {
        PhotonNetwork.ConnectUsingSettings();
    }

    public override void OnConnectedToMaster()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        // One car for each of the RaceHandler's 4 slots.
        PhotonNetwork.CreateRoom(null, new RoomOptions { MaxPlayers = 4 });
    }

    public override void OnJoinedRoom()
    {
        PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { { "indexCar", _indexCar } });
        PlayerRace.RefreshInstance(ref _player, _playerPrefab);
    }

    void Update()
    {
        GameDatas gameDatas = SingletonCO<GameDatas>.Instance;

        if (gameDatas.GamePhase == GameSituation.WaitingPlayers)
        {
            // The room is full once it holds its players and all their PlayerRace have subscribed.
            Room room = PhotonNetwork.CurrentRoom;
            if (room != null && room.PlayerCount == room.MaxPlayers && SingletonCO<RaceHandler>.Instance.playersSorted.Count == room.MaxPlayers)
            {
                EventManager.TriggerEvent("RoomIsFull");
                _countDown = _countDownDuration;
                gameDatas.GamePhase = GameSituation.CountDown;
            }
        }
        else if (gameDatas.GamePhase == GameSituation.CountDown)
        {
            _countDown -= Time.deltaTime;
            if (_countDown <= 0)
            {
                gameDatas.GamePhase = GameSituation.Racing;
                EventManager.TriggerEvent("EndCountDown");
            }
        }
    }
}
