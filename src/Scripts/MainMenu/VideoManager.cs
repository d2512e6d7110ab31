/*
 * One shared instance that plays a movie file full screen through Handheld.
 */
using UnityEngine;

public class VideoManager
{
	private static VideoManager _instance = new VideoManager();
	public static VideoManager Instance
	{
		get { return _instance; }
	}

	public void PlayVideo(string file)
	{
		Handheld.PlayFullScreenMovie(file);
	}
}
