// Interface of a platform SDK's own exit dialog.
public interface ISDKExit
{
	void GameExit();
}
