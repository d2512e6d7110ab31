/*
 * Scene component that serves comics assets through a static Instance. It provides slide textures
 * for the intro and chapter-one-complete comics, chosen by RunnerConfig.ComicsTheme, plus noise
 * shaders, noise textures and a sprite object. Instance stays null until Awake runs, and a later
 * Awake replaces it with the newer component.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComicsResourceHolder : MonoBehaviour
{
	#region PUBLIC_MEMBERS
   
	#endregion

	#region PRIVATE_MEMBERS

    private static ComicsResourceHolder _instance = null;
    public static ComicsResourceHolder Instance
    {
        get
        {
            return _instance;
        }
    }

	[SerializeField]
	private List<Texture2D> comicsIntroList;

    [SerializeField]
    private List<Texture2D> comicsChapterOneCompleteList;

	[SerializeField]
	private GameObject _sprite;

	[SerializeField]
	private Texture2D _noiseGrainTexture;

	[SerializeField]
	private Texture2D _noiseScratchTexture;

	[SerializeField]
	private Shader _noiseShaderRGB;

	[SerializeField]
	private Shader _noiseShaderYUV;

	[SerializeField]
	public GameObject _skipTextPrefab;

	#endregion

	#region UNITY_CALLBACKS

    void Awake()
    {
        _instance = this;
    }

	#endregion

	#region PUBLIC_METHODS

	public Texture2D GetComicsSlide(int index)
	{
		switch (RunnerConfig.ComicsTheme) 
		{
		case Enumerators.ComicsType.Intro:
			// Indexes the list directly, so an index outside it throws
			// ArgumentOutOfRangeException; check with IsSlideIndexCorrect first. A theme with no
			// case returns null.
			return comicsIntroList [index];
        case Enumerators.ComicsType.ChapterOneComplete:
            return comicsChapterOneCompleteList[index];
		}

		return null;
	}

	public Shader GetNoiseRGBShader()
	{
		return _noiseShaderRGB;
	}

	public Shader GetNoiseYUVShader()
	{
		return _noiseShaderYUV;
	}

	public Texture2D GetNoiseGrainTexture()
	{
		return _noiseGrainTexture;
	}

	public Texture2D GetNoiseScratchTexture()
	{
		return _noiseScratchTexture;
	}

	public GameObject GetSprite()
	{
		return _sprite;
	}

	public bool IsSlideIndexCorrect(int index)
	{
        switch (RunnerConfig.ComicsTheme)
        {
            case Enumerators.ComicsType.Intro:
                // Only the upper bound is checked: a negative index returns true, yet
                // GetComicsSlide would throw for it.
                if (index < comicsIntroList.Count)
                    return true;
                else
                    return false;
           
            case Enumerators.ComicsType.ChapterOneComplete:
                if (index < comicsChapterOneCompleteList.Count)
                    return true;
                else
                    return false;

        }

        // A theme without a list reports every index as invalid.
        return false;
	}

	#endregion

	#region PRIVATE_METHODS

	#endregion
}
