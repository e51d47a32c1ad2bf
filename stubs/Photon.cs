// Stand-in for Photon PUN 2 (Photon.Pun, Photon.Realtime) with a stand-in room server in this process:
// connecting, joining a random room or creating one, PhotonNetwork.Instantiate of a prefab registered
// by name, and RPCs. The other racer joins, and sends its RPCs, at the host's word (RoomServer). As with
// PUN, the server's answers reach the callbacks on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Realtime;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Photon.Realtime
{
    public class Player
    {
        public int ActorNumber;
    }

    public class RoomOptions
    {
        public int MaxPlayers;
    }

    public class Room
    {
        public int MaxPlayers;
        internal List<Player> players = new List<Player>();
        public int PlayerCount => players.Count;
    }
}

namespace Photon.Pun
{
    public enum RpcTarget { Others }

    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute { }

    public class PhotonView : MonoBehaviour
    {
        public int ViewID;

        /// <summary>
        /// The target is ignored and no method runs anywhere: the name is only added to
        /// RoomServer.rpcsToOpponent. PUN would invoke it on the other clients.
        /// </summary>
        public void RPC(string methodName, RpcTarget target)
        {
            RoomServer.rpcsToOpponent.Add(methodName);
            Console.WriteLine("Photon: RPC " + methodName + " sent to the other racer");
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnEnable() => PhotonNetwork.callbackTargets.Add(this);
        public virtual void OnDisable() => PhotonNetwork.callbackTargets.Remove(this);
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
    }

    public static class PhotonNetwork
    {
        internal static List<MonoBehaviourPunCallbacks> callbackTargets = new List<MonoBehaviourPunCallbacks>();
        public static string NickName = "";
        public static Player LocalPlayer = new Player();
        public static bool IsConnected;
        static int lastViewID;

        public static Room CurrentRoom => RoomServer.room != null && RoomServer.room.players.Contains(LocalPlayer) ? RoomServer.room : null;
        public static bool IsMasterClient => CurrentRoom != null && CurrentRoom.players[0] == LocalPlayer;

        public static bool ConnectUsingSettings()
        {
            IsConnected = true;
            RoomServer.Answer(t => t.OnConnectedToMaster());
            return true;
        }

        public static bool JoinRandomRoom()
        {
            Room room = RoomServer.room;
            if (room == null || room.PlayerCount >= room.MaxPlayers) RoomServer.Answer(t => t.OnJoinRandomFailed(32760, "No match found"));
            else Enter(room);
            return true;
        }

        /// <summary>
        /// The room name is ignored. The local player enters at once, and OnJoinedRoom is queued
        /// for a later frame.
        /// </summary>
        public static bool CreateRoom(string roomName, RoomOptions roomOptions)
        {
            RoomServer.room = new Room { MaxPlayers = roomOptions.MaxPlayers };
            Enter(RoomServer.room);
            return true;
        }

        static void Enter(Room room)
        {
            LocalPlayer = new Player { ActorNumber = room.PlayerCount + 1 };
            room.players.Add(LocalPlayer);
            RoomServer.Answer(t => t.OnJoinedRoom());
        }

        public static void Disconnect()
        {
            IsConnected = false;
            if (CurrentRoom != null) RoomServer.room = null;
            Console.WriteLine("Photon: disconnected");
        }

        /// <summary>
        /// The prefab comes from RoomServer.prefabs rather than Resources, so an unregistered name
        /// throws. The group is ignored, and no copy appears for other clients as it would in PUN.
        /// </summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0)
        {
            GameObject go = Object.Instantiate(RoomServer.prefabs[prefabName], position, rotation);
            PhotonView view = go.GetComponent<PhotonView>();
            view.ViewID = LocalPlayer.ActorNumber * 1000 + ++lastViewID;
            return go;
        }
    }

    /// <summary>The host's side: the room server and the other racer.</summary>
    public static class RoomServer
    {
        public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        public static List<string> rpcsToOpponent = new List<string>();
        internal static Room room;
        static Queue<Action> answers = new Queue<Action>();

        class PhotonHandler : MonoBehaviour
        {
            void Update()
            {
                while (answers.Count > 0) answers.Dequeue()();
            }
        }

        static void Post(Action answer)
        {
            if (!Object.FindObjectOfType<PhotonHandler>())
            {
                var go = new GameObject("PhotonMono");
                go.AddComponent<PhotonHandler>();
                Object.DontDestroyOnLoad(go);
            }
            answers.Enqueue(answer);
        }

        internal static void Answer(Action<MonoBehaviourPunCallbacks> callback) =>
            Post(() => PhotonNetwork.callbackTargets.ToList().ForEach(callback));

        /// <summary>The other racer joins the open room, or opens one and waits in it.</summary>
        public static void OpponentJoins(string nickName)
        {
            if (room == null) room = new Room { MaxPlayers = 2 };
            if (room.PlayerCount >= room.MaxPlayers) return;
            var opponent = new Player { ActorNumber = room.PlayerCount + 1 };
            room.players.Add(opponent);
            Console.WriteLine("Photon: " + nickName + " joined the room");
            if (PhotonNetwork.CurrentRoom != null) Answer(t => t.OnPlayerEnteredRoom(opponent));
        }

        /// <summary>An RPC from the other racer's copy of the view with this ID; false, and nothing sent, unless the other racer is in this player's room.</summary>
        public static bool OpponentRpc(int viewID, string methodName)
        {
            if (PhotonNetwork.CurrentRoom == null || room.PlayerCount < 2) return false;
            Post(() => Engine.Live<PhotonView>().Where(v => v.ViewID == viewID).ToList().ForEach(v => Engine.SendAll(v.gameObject, methodName)));
            return true;
        }
    }
}
