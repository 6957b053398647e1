/*
 * Shows the top five times for one level from HighScores. Each row has a rank, name, time and
 * truck icon.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DialogTop5 : Dialog
{
	public InGameUIScript ui;

	private LevelData level;

	public DialogTop5() : base(512f, 400f)
	{
	}

	/// <summary>
	/// This overload sets the level but does not increase the count used by enableLimit.
	/// </summary>
	public virtual void enable(LevelData level)
	{
		this.level = level;
		this.enabled = true;
	}

	public override void drawDialogContent()
	{
		this.dY = this.dY + 10f;
		GUI.Label(new Rect(this.dX + 120f, this.dY, 250f, 40f), this.level.printableName, "largeText");
		this.dY = this.dY + 30f;
		// The Top 5 texture is drawn at half size.
		Rect position = new Rect(this.dX + 120f, this.dY + 40f, this.ui.texTop5.width * 0.5f, this.ui.texTop5.height * 0.5f);
		GUI.Label(position, this.ui.texTop5);
		this.dY = this.dY + 100f;
		this.dX = this.dX + 40f;
		string[] highScoreNames = HighScores.getHighScoreNames(this.level.id);
		float[] highScoreTimes = HighScores.getHighScoreTimes(this.level.id);
		int[] highScoreCars = HighScores.getHighScoreCars(this.level.id);
		// Names, times and cars are read as parallel arrays sharing index i.
		for (int i = 0; i < highScoreTimes.Length; i++)
		{
			float time = highScoreTimes[i];
			string name = highScoreNames[i];
			string timeText = GameStateScript.getTimeAsString(time);
			// A time of zero or less hides the row's text, but the row still takes 30 px so ranks
			// stay aligned. A positive time with an empty name shows "No name".
			if (!(time > 0f))
			{
				timeText = string.Empty;
				name = string.Empty;
			}
			else if (name == string.Empty)
			{
				name = "No name";
			}
			if (name != string.Empty)
			{
				GUI.Label(new Rect(this.dX + 25f, this.dY, 200f, 20f), (i + 1) + ".", "LargeText");
				Rect carIconPosition = new Rect(this.dX + 280f, this.dY + 2f, 32f, 32f);
				// The stored car id selects the icon from ui.texTrucks.
				GUI.Label(carIconPosition, this.ui.texTrucks[highScoreCars[i]]);
				GUI.Label(new Rect(this.dX + 50f, this.dY, 200f, 20f), name, "LargeText");
				GUI.Label(new Rect(this.dX + 200f, this.dY, 200f, 20f), timeText, "LargeText");
			}
			this.dY = this.dY + 30f;
		}
		this.dY = this.dY + 50f;
	}
}
