/// <summary>
/// Records which player made a pass and an integer field type for it, plus a counter; SetPassInfo
/// leaves mCountTime unchanged.
/// </summary>
public class PassInfo
{
	public int mCountTime = 0;
	public int mPlayerIdMakePass = -1;
	public int mFieldTypeMakePass = -1;
	
	public PassInfo()
	{	
	}
	
	public void SetPassInfo(int playerIdMakePass, int fieldTypeMakePass)
	{
		this.mPlayerIdMakePass = playerIdMakePass;
		this.mFieldTypeMakePass = fieldTypeMakePass;
	}
}
