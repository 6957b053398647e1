/*
 * A dialog sized to its content image. It fills the background with eight 1024 px tiles of bg and
 * draws the image with Continue below it.
 */
using System;
using UnityEngine;

[Serializable]
public class DialogFullScreen : Dialog
{
	public Texture bg;

	public Texture contentImage;

	public DialogFullScreen() : base(0f, 0f)
	{
	}

	public override void startDialog()
	{
		// Resizes from contentImage every frame, so contentImage must be set before drawing.
		this.setSize(this.contentImage.width, this.contentImage.height);
		// The eight tiles cover eight of the nine cells in a 3x3 grid running from -1024 to 2048
		// on each axis.
		GUI.Label(new Rect(1024f, -1024f, 1024f, 1024f), this.bg);
		GUI.Label(new Rect(-1024f, -1024f, 1024f, 1024f), this.bg);
		GUI.Label(new Rect(0f, -1024f, 1024f, 1024f), this.bg);
		GUI.Label(new Rect(-1024f, 0f, 1024f, 1024f), this.bg);
		GUI.Label(new Rect(0f, 0f, 1024f, 1024f), this.bg);
		GUI.Label(new Rect(1024f, 0f, 1024f, 1024f), this.bg);
		GUI.Label(new Rect(0f, 1024f, 1024f, 1024f), this.bg);
		GUI.Label(new Rect(1024f, 1024f, 1024f, 1024f), this.bg);
		this.dX = this.pos.x;
		this.dY = this.pos.y;
	}

	public override void drawDialogContent()
	{
		GUI.Label(new Rect(this.dX, this.dY, this.contentImage.width, this.contentImage.height), this.contentImage);
		// Moves the cursor below the image and one third of its width across, where the Continue
		// button goes.
		this.dX = this.dX + this.contentImage.width / 3;
		this.dY = this.dY + this.contentImage.height;
	}
}
