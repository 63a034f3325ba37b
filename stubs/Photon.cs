// Stand-in of the online service (Photon): a plain stand-in of the game's server, kept in this process.
// Connecting is at once; rooms are a list here. The host plays the other player through PhotonServer:
// another player opens a room, or joins this player's room. Not the service: nothing crosses a network.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}

namespace ExitGames.Client.Photon
{
    // The scripts import this namespace and use nothing from it.
    static class Namespace
    {
    }
}

public class PhotonPlayer
{
    public int ID { get; internal set; }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public int PlayerTtl;
}

public class TypedLobby
{
}

public class Room
{
    public string name;
    public int MaxPlayers;
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    int lastId;

    public int PlayerCount => players.Count;

    internal PhotonPlayer Enter(PhotonPlayer player)
    {
        player.ID = ++lastId;
        players.Add(player);
        return player;
    }
}

/// <summary>The server's side, for the host: the other player's moves.</summary>
public static class PhotonServer
{
    internal static readonly List<Room> rooms = new List<Room>();

    /// <summary>Another player opens a room of two and waits in it.</summary>
    public static void OpenRoom()
    {
        Room room = new Room { name = "room of another player", MaxPlayers = 2 };
        room.Enter(new PhotonPlayer());
        rooms.Add(room);
        Debug.Log("online: another player opened a room");
    }

    /// <summary>Another player joins the room this player is in.</summary>
    public static void JoinRoom()
    {
        if (PhotonNetwork.room == null)
        {
            Debug.Log("online: this player is in no room to join");
            return;
        }
        PhotonNetwork.room.Enter(new PhotonPlayer());
        Debug.Log("online: another player joined " + PhotonNetwork.room.name);
    }

    public static void Reset()
    {
        rooms.Clear();
        PhotonNetwork.room = null;
        PhotonNetwork.connectedAndReady = false;
    }
}

public static class PhotonNetwork
{
    public static bool connectedAndReady { get; internal set; }
    public static Room room { get; internal set; }
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer { ID = -1 };
    public static int countOfRooms => PhotonServer.rooms.Count;

    /// <summary>This player first, then the others in the room.</summary>
    public static PhotonPlayer[] playerList => room == null ? new PhotonPlayer[0] : room.players.OrderBy(p => p != player).ToArray();

    public static bool ConnectUsingSettings(string gameVersion)
    {
        connectedAndReady = true;
        Debug.Log("online: connected");
        return true;
    }

    /// <summary>Enters an open room that isn't full.</summary>
    public static bool JoinRandomRoom()
    {
        Room open = PhotonServer.rooms.FirstOrDefault(r => r.PlayerCount < r.MaxPlayers);
        if (open == null)
        {
            Debug.Log("online: no open room to join");
            return false;
        }
        room = open;
        player = room.Enter(new PhotonPlayer());
        Debug.Log("online: joined " + room.name);
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        room = new Room { name = roomName, MaxPlayers = roomOptions.MaxPlayers };
        player = room.Enter(new PhotonPlayer());
        PhotonServer.rooms.Add(room);
        Debug.Log("online: created " + roomName);
        return true;
    }

    /// <summary>Leaves the room; an empty room closes.</summary>
    public static bool LeaveRoom()
    {
        if (room == null)
        {
            return false;
        }
        room.players.Remove(player);
        if (room.PlayerCount == 0)
        {
            PhotonServer.rooms.Remove(room);
        }
        Debug.Log("online: left " + room.name);
        room = null;
        player = new PhotonPlayer { ID = -1 };
        return true;
    }
}

/// <summary>Ownership of a networked object; a transfer takes effect at once.</summary>
public class PhotonView : Photon.MonoBehaviour
{
    public int ownerId;

    public void TransferOwnership(int newOwnerId)
    {
        ownerId = newOwnerId;
    }
}
