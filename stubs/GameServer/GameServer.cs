// Stand-in for the game server connection (GameManager.server): not connected unless a test
// connects it.
public class GameServer
{
    public bool IsConnected { get; private set; }
    public ServerUser User = new ServerUser();
    public MultiplayerGame MultiplayerGame = new MultiplayerGame();

    public void Connect()
    {
        IsConnected = true;
        User.IsLoggedIn = true;
    }

    public void Disconnect()
    {
        IsConnected = false;
        User.IsLoggedIn = false;
    }
}

public class ServerUser
{
    public bool IsLoggedIn;
}

public class MultiplayerGame
{
    // No game is joined through this stand-in, so there is nothing to leave.
    public void ExitGame() { }
}
