// Stand-in for Photon PUN 2 (Photon.Pun, Photon.Realtime, ExitGames.Client.Photon and the SlotRacer
// demo's BezierSpline), which no registry serves. One process plays the whole room: callbacks come at
// once, an RPC runs its [PunRPC] method on that object at once whatever the target, and the
// network's part (AddPlayer, Instantiate for another owner) lets other clients join and spawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
}

namespace Photon.Pun.Demo.SlotRacer.Utils
{
    public class BezierSpline { }
}

namespace Photon.Realtime
{
    public class Player
    {
        public int ActorNumber { get; internal set; }
        public string NickName { get; set; }
        public string UserId { get; } = Guid.NewGuid().ToString();
        public bool IsMasterClient => Photon.Pun.PhotonNetwork.PlayerList.FirstOrDefault() == this;
        public Hashtable CustomProperties { get; } = new Hashtable();

        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            foreach (var property in propertiesToSet)
                CustomProperties[property.Key] = property.Value;
            return true;
        }
    }

    public class RoomOptions { public int MaxPlayers; }

    public class Room
    {
        public int MaxPlayers { get; internal set; }
        public int PlayerCount => Photon.Pun.PhotonNetwork.PlayerList.Length;
    }
}

namespace Photon.Pun
{
    public enum RpcTarget { All, Others, MasterClient }

    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute { }

    public static class PhotonNetwork
    {
        /// <summary>The network's part: builds a networked prefab from the name it is registered by.</summary>
        public static readonly Dictionary<string, Func<GameObject>> PrefabPool = new Dictionary<string, Func<GameObject>>();
        private static readonly List<Player> s_Players = new List<Player>();

        public static Player LocalPlayer { get; private set; } = new Player();
        public static Room CurrentRoom { get; private set; }
        public static Player[] PlayerList => s_Players.ToArray();
        public static bool IsMasterClient => LocalPlayer.IsMasterClient;

        public static bool ConnectUsingSettings()
        {
            Callback(c => c.OnConnectedToMaster());
            return true;
        }

        /// <summary>This process plays the only room, so before this client creates it there is none to join.</summary>
        public static bool JoinRandomRoom()
        {
            Callback(c => c.OnJoinRandomFailed(32760, "No match found"));
            return true;
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions)
        {
            CurrentRoom = new Room { MaxPlayers = roomOptions.MaxPlayers };
            Enter(LocalPlayer);
            Callback(c => c.OnJoinedRoom());
            return true;
        }

        /// <summary>The network's part: another client joins the room; null when the room is full.</summary>
        public static Player AddPlayer(string nickName)
        {
            if (CurrentRoom == null || CurrentRoom.PlayerCount >= CurrentRoom.MaxPlayers)
                return null;
            Player player = new Player { NickName = nickName };
            Enter(player);
            Callback(c => c.OnPlayerEnteredRoom(player));
            return player;
        }

        public static void Disconnect()
        {
            s_Players.Clear();
            CurrentRoom = null;
            LocalPlayer = new Player();
        }

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
            => Instantiate(LocalPlayer, prefabName, position, rotation);

        /// <summary>The network's part: the object that the owner's own Instantiate makes, its view owned by that client.</summary>
        public static GameObject Instantiate(Player owner, string prefabName, Vector3 position, Quaternion rotation)
        {
            GameObject instance = PrefabPool[prefabName]();
            instance.transform.position = position;
            instance.transform.rotation = rotation;
            instance.GetComponent<PhotonView>().Owner = owner;
            return instance;
        }

        public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);

        private static void Enter(Player player)
        {
            player.ActorNumber = s_Players.Count + 1;
            s_Players.Add(player);
        }

        private static void Callback(Action<MonoBehaviourPunCallbacks> callback)
        {
            foreach (MonoBehaviourPunCallbacks target in Engine.Live<MonoBehaviourPunCallbacks>().ToList())
                callback(target);
        }
    }

    public class PhotonView : Component
    {
        public Player Owner { get; internal set; }
        public bool IsMine => Owner == PhotonNetwork.LocalPlayer;

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            foreach (MonoBehaviour behaviour in gameObject._components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null && method.IsDefined(typeof(PunRPC)))
                    method.Invoke(behaviour, parameters);
            }
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
    }
}
