/*
 * A 460 by 400 dialog that shows a header and one of several texts, chosen by index.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DialogGeneralText : Dialog
{
	private string header;

	private string[] content;

	private int activeTextIndex;

	public DialogGeneralText() : base(460f, 400f)
	{
	}

	public virtual void setContent(string header, string[] texts)
	{
		this.header = header;
		this.content = texts;
	}

	public virtual void setActiveText(int to)
	{
		this.activeTextIndex = to;
	}

	public override void drawDialogContent()
	{
		this.dY = this.dY + 10f;
		GUI.Label(new Rect(this.dX + 20f, this.dY, 400f, 40f), this.header, "largeText");
		this.dY = this.dY + 80f;
		Rect position = new Rect(this.dX + 30f, this.dY, 350f, 200f);
		// activeTextIndex starts at 0 and must be a valid index into the array set by setContent.
		GUI.TextArea(position, this.content[this.activeTextIndex]);
		this.dX = this.dX + 40f;
		// Leaves the cursor below the text area for the end buttons.
		this.dY = this.dY + 200f;
	}
}
