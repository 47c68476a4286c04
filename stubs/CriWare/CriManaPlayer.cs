// Stand-in for CRI Sofdec2's CriManaPlayer: keeps its movie file and material, steps Dechead → Prep → Ready → Playing and reports PlayEnd when the movie's time has passed (UnityEngine.Time).
using System.IO;
using UnityEngine;

public class CriManaPlayer : MonoBehaviour
{
	public enum Status { Stop, Dechead, WaitPrep, Prep, Ready, Playing, PlayEnd, Error }

	public class MovieInfo
	{
		public uint width, height, disp_width, disp_height;
		public float framerate;
		public uint totalFrames;
	}

	/// <summary>The stand-in does not decode .usm files: a movie is this many seconds long, at this size and frame rate.</summary>
	public static float defaultMovieLength = 5f;
	public static int defaultWidth = 1280, defaultHeight = 720;
	public static float defaultFramerate = 30f;

	public string moviePath = "";
	public Material movieMaterial;
	public bool additiveMode;

	Status state = Status.Stop;
	bool playWhenReady, paused;
	float playTime;

	public Status status { get { return state; } }
	public MovieInfo movieInfo { get; private set; }
	public uint width { get { return movieInfo == null ? 0 : movieInfo.width; } }
	public uint height { get { return movieInfo == null ? 0 : movieInfo.height; } }

	public Status GetStatus() { return state; }

	/// <summary>Names the shader that draws a movie (alpha movie, additive blending).</summary>
	public static Shader DefaultShaderDispatchFunction(bool alphaMode, bool additiveMode)
	{
		return Shader.Find("CriMana/" + (alphaMode ? "SofdecPrimeYuva" : "SofdecPrimeYuv") + (additiveMode ? "Additive" : ""));
	}

	/// <summary>Reads the movie's header and gets it ready to play (status moves on over the next frames).</summary>
	public void Prepare()
	{
		if (state != Status.Stop && state != Status.PlayEnd && state != Status.Error) return;
		playWhenReady = false;
		state = string.IsNullOrEmpty(moviePath) || !File.Exists(moviePath) ? Status.Error : Status.Dechead;
	}

	/// <summary>Plays the prepared movie, or prepares it first and plays once it is ready.</summary>
	public void Play()
	{
		if (state == Status.Ready) { StartPlaying(); return; }
		Prepare();
		playWhenReady = state != Status.Error;
	}

	public void Stop()
	{
		state = Status.Stop;
		playWhenReady = false;
		paused = false;
	}

	public void Pause(bool pause) { paused = pause; }

	void StartPlaying()
	{
		playTime = 0f;
		state = Status.Playing;
	}

	void Update()
	{
		switch (state)
		{
			case Status.Dechead:
				movieInfo = new MovieInfo
				{
					width = (uint)defaultWidth, height = (uint)defaultHeight, disp_width = (uint)defaultWidth, disp_height = (uint)defaultHeight,
					framerate = defaultFramerate, totalFrames = (uint)Mathf.RoundToInt(defaultMovieLength * defaultFramerate)
				};
				state = Status.WaitPrep;
				break;
			case Status.WaitPrep:
				state = Status.Prep;
				break;
			case Status.Prep:
				state = Status.Ready;
				if (playWhenReady) StartPlaying();
				break;
			case Status.Playing:
				if (paused) break;
				playTime += Time.deltaTime;
				// This stub only puts a blank texture of the movie's size on the material, unlike
				// Sofdec2, which draws decoded frames.
				if (movieMaterial != null && movieMaterial.GetTexture("Texture_y") == null)
					movieMaterial.SetTexture("Texture_y", new Texture2D((int)width, (int)height));
				if (playTime >= defaultMovieLength) state = Status.PlayEnd;
				break;
		}
	}
}
