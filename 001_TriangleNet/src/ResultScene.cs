using UnityEngine;

/// <summary>
/// The result screen after a match: shows the final score and statistics the end-round panel stored.
/// </summary>
public class ResultScene : ADownload {

	public static MatchScore matchScrore;
}
