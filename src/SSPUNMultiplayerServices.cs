using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

/// <summary>
/// The two-player race over Photon. Enabling it connects and finds or makes a room for two; when both
/// racers are in, each game spawns its own racer, the room's first on the left. A crash ends the race
/// for both.
/// </summary>
public class SSPUNMultiplayerServices : MonoBehaviourPunCallbacks {
    public override void OnEnable () {
        base.OnEnable ();
        PhotonNetwork.NickName = PlayerPrefs.GetString ("PlayerName");
        PhotonNetwork.ConnectUsingSettings ();
    }

    public override void OnConnectedToMaster () {
        PhotonNetwork.JoinRandomRoom ();
    }

    public override void OnJoinRandomFailed (short returnCode, string message) {
        PhotonNetwork.CreateRoom (null, new RoomOptions { MaxPlayers = 2 });
    }

    public override void OnJoinedRoom () {
        StartWhenBothAreIn ();
    }

    public override void OnPlayerEnteredRoom (Player newPlayer) {
        StartWhenBothAreIn ();
    }

    void StartWhenBothAreIn () {
        if (PhotonNetwork.CurrentRoom.PlayerCount == 2) {
            FindObjectOfType<GameController> ().InstantiatePlayer (PhotonNetwork.IsMasterClient ? "0" : "1");
        }
    }

    /// <summary>
    /// This racer crashed: the other racer is told, and this game ends as lost.
    /// </summary>
    public void RacerCrashed () {
        photonView.RPC ("OtherRacerEnded", RpcTarget.Others);
        FindObjectOfType<GameController> ().YouAreEndingTheGame ();
    }

    [PunRPC]
    void OtherRacerEnded () {
        FindObjectOfType<GameController> ().OtherPlayerEnded ();
    }

    public void EndIt () {
        PhotonNetwork.Disconnect ();
    }
}
