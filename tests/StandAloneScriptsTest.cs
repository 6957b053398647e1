/*
 * Checks scripts that work on their own: dialogs and their buttons, the graphics card check, the
 * rotating objects and the movie texture screen. The tests build objects by hand with Scenes.make
 * or new, run frames with Host.frames, and read the results from the GUI controls or the
 * transforms. QualitySettings and SystemInfo are static and shared by all tests, so tests that
 * change them put the old values back in finally blocks.
 */
using UnityEngine;
using Xunit;

public class StandAloneScriptsTest : GameTest {
	class FullScreen : DialogFullScreen {
		/// <summary>
		/// Exposes the position and the dX and dY fields, so the test can check where the
		/// full-screen dialog is placed.
		/// </summary>
		public float[] at () => new[] { pos.x, pos.y, dX, dY };
	}

	/// Extra button reported once, Continue closes, enableLimit stops at its count.
	[Fact]
	public void dialogButtonsAndOpenLimit () {
		Dialog dialog = new Dialog(300, 200);
		dialog.addButton("Buy");
		// Each enableLimit call counts one opening. Two calls succeed and the third, after
		// disable, returns false.
		Assert.True(dialog.enableLimit(2));
		draw(dialog);
		draw(dialog, "Buy");
		Assert.True(dialog.wasButtonPressed());
		Assert.False(dialog.wasButtonPressed());
		Assert.True(dialog.isEnabled());
		draw(dialog, "Continue");
		Assert.False(dialog.isEnabled());
		draw(dialog);
		// A closed dialog adds no controls when drawn.
		Assert.Empty(GUI.controls);
		Assert.True(dialog.enableLimit(2));
		dialog.disable();
		Assert.False(dialog.enableLimit(2));
		Assert.False(dialog.isEnabled());
	}

	/// The general text dialog shows the chosen text; the full-screen one centres its image, buttons below it.
	[Fact]
	public void dialogContent () {
		DialogGeneralText text = new DialogGeneralText();
		text.setContent("Tips", new[] { "one", "two" });
		text.setActiveText(1);
		text.enable();
		draw(text);
		Assert.Equal(new[] { "", "Tips", "two" }, texts()[0..3]);
		Assert.Equal("textarea", GUI.controls[2].kind);
		FullScreen full = new FullScreen();
		full.bg = Scenes.texture("bg");
		full.contentImage = Scenes.texture("image");
		full.contentImage.width = 300;
		full.contentImage.height = 150;
		full.enable();
		draw(full);
		// Indexes 7 to 9 come after the controls drawn by the general text dialog, which is still
		// enabled.
		Assert.Equal(new[] { "bg", "image", "" }, new[] { texts()[7], texts()[8], texts()[9] });
		Assert.Equal(new float[] { 362, 309, 462, 459 }, full.at());
	}

	static bool slow (string vendor, string name, bool fragmentPrograms) {
		SystemInfo.graphicsDeviceVendor = vendor;
		SystemInfo.graphicsDeviceName = name;
		// The Shader's isSupported flag stands in for fragment program support in the card check.
		return GraphicsCardDetector.tooGoodQualityWithSluggishCard(new Shader { isSupported = fragmentPrograms });
	}

	/// Slow Intel and NVIDIA names and missing fragment programs are caught above Fast quality only.
	[Fact]
	public void graphicsCardCheck () {
		// The device strings are saved here and restored in finally, so later tests see the real
		// values.
		string vendor = SystemInfo.graphicsDeviceVendor, name = SystemInfo.graphicsDeviceName;
		try {
			QualitySettings.currentLevel = QualityLevel.Good;
			Assert.True(slow("Intel", "Intel(R) GMA 950", true));
			Assert.True(slow("NVIDIA Corporation", "NVIDIA GeForce FX 5200", true));
			Assert.True(slow("NVIDIA Corporation", "NVIDIA GeForce GTX 660", false));
			Assert.False(slow("NVIDIA Corporation", "NVIDIA GeForce GTX 660", true));
			QualitySettings.currentLevel = QualityLevel.Fast;
			Assert.False(slow("Intel", "Intel(R) GMA 950", false));
		} finally {
			QualitySettings.currentLevel = QualityLevel.Good;
			SystemInfo.graphicsDeviceVendor = vendor;
			SystemInfo.graphicsDeviceName = name;
		}
	}

	/// The item rotator spins 200 degrees a second; the menu car rocks with the time.
	[Fact]
	public void moversTurnAsFramesRun () {
		Transform item = Scenes.make("Item", typeof(ItemRotatorZ)).transform;
		MenuCarRotator car = (MenuCarRotator) Scenes.make("Car").AddComponent(typeof(MenuCarRotator));
		car.dir = 0.5f;
		Host.frames(9);
		// 36 degrees at 200 degrees a second is 0.18 s, which is 0.02 s for each of the 9 frames.
		Assert.Equal(36, item.eulerAngles.y, 1);
		Assert.Equal(Mathf.Sin(Time.time) + 2, car.transform.localRotation.y, 4);
	}

	static MovietextureScript screen () {
		GameObject obj = Scenes.make("Screen", typeof(MeshRenderer), typeof(AudioSource));
		obj.renderer.material = new Material { mainTexture = new MovieTexture() };
		obj.audio.clip = Scenes.clip("film");
		MovietextureScript movie = (MovietextureScript) obj.AddComponent(typeof(MovietextureScript));
		// The flags are set right after AddComponent and before any frame runs, so the script
		// reads them on its first frame.
		movie.loop = movie.playOnAwake = movie.playSound = true;
		movie.lowQualityMaterial = new Material();
		return movie;
	}

	/// At Good quality the movie loops and plays with its sound; at Fastest the still material replaces it.
	[Fact]
	public void movieTexturePlaysOrFallsBack () {
		try {
			QualitySettings.currentLevel = QualityLevel.Good;
			MovietextureScript movie = screen();
			Host.frames(1);
			Assert.True(((MovieTexture) movie.renderer.material.mainTexture).loop);
			Assert.True(movie.isPlaying() && movie.audio.isPlaying);
			QualitySettings.currentLevel = QualityLevel.Fastest;
			movie = screen();
			// The movie texture is taken before the frame runs, because at Fastest the renderer's
			// material is then replaced by the low quality one.
			MovieTexture film = (MovieTexture) movie.renderer.material.mainTexture;
			Host.frames(1);
			Assert.Same(movie.lowQualityMaterial, movie.renderer.material);
			Assert.False(film.isPlaying || film.loop || movie.audio.isPlaying);
		} finally {
			QualitySettings.currentLevel = QualityLevel.Good;
		}
	}
}
