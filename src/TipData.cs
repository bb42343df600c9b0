/// <summary>
/// Pairs a tip's text with a prefab path.
/// </summary>
public class TipData
{
	public string mText = string.Empty;
	public string mPrefabPath = string.Empty;
	public TipData(string text, string prefabPath)
	{
		this.mText = text;
		this.mPrefabPath = prefabPath;
	}
}
