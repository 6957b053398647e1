/*
 * Base class for modal boxes drawn each frame with immediate-mode GUI. It holds a centred
 * rectangle, an enabled flag, an optional extra button and a Continue button. draw calls
 * startDialog, drawDialogContent and endDialog in that order. Subclasses override the content step
 * and move the dX/dY cursor, so the end buttons land below their content.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Dialog
{
	public bool continuePossibility;

	public string continueText;

	protected bool enabled;

	protected Rect pos;

	protected float dY;

	protected float dX;

	private int enabledTimes;

	private string button;

	private bool buttonPressed;

	public Dialog(float xs, float ys)
	{
		this.continuePossibility = true;
		this.continueText = "Continue";
		this.enabled = false;
		this.pos = default(Rect);
		this.enabledTimes = 0;
		this.setSize(xs, ys);
	}

	public virtual void setSize(float xs, float ys)
	{
		// Centres the box using the screen size at the time of the call. A 512-wide box on a
		// 1280-wide screen gets x = 384.
		this.pos.x = (Screen.width - xs) / 2f;
		this.pos.y = (Screen.height - ys) / 2f;
		this.pos.width = xs;
		this.pos.height = ys;
	}

	public virtual void enable()
	{
		this.enabled = true;
		this.enabledTimes = this.enabledTimes + 1;
	}

	/// <summary>
	/// Counts every enable. With to = 1 the dialog opens only the first time.
	/// </summary>
	public virtual bool enableLimit(int to)
	{
		if (this.enabledTimes >= to)
		{
			return false;
		}
		this.enable();
		return true;
	}

	public virtual void disable()
	{
		this.enabled = false;
	}

	public virtual bool isEnabled()
	{
		return this.enabled;
	}

	public virtual void addButton(string cap)
	{
		this.button = cap;
	}

	public virtual bool wasButtonPressed()
	{
		// Reading the flag clears it, so each press is reported once.
		bool result = this.buttonPressed;
		this.buttonPressed = false;
		return result;
	}

	public virtual void draw()
	{
		if (!this.enabled)
		{
			return;
		}
		// The steps are invoked by name, which reaches subclass overrides.
		UnityRuntimeServices.Invoke(this, "startDialog", new object[0], typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(this, "drawDialogContent", new object[0], typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(this, "endDialog", new object[0], typeof(MonoBehaviour));
	}

	public virtual void startDialog()
	{
		GUI.Label(this.pos, string.Empty, "dialogBg");
		this.dX = this.pos.x;
		this.dY = this.pos.y;
	}

	public virtual void drawDialogContent()
	{
	}

	public virtual void endDialog()
	{
		if (this.button != null)
		{
			// The extra button goes at the cursor, and the cursor then moves down 45 px for
			// Continue. Continue just clears the enabled flag.
			if (UIBuilder.createButton(new Rect(this.dX, this.dY, 350f, 40f), this.button))
			{
				this.buttonPressed = true;
			}
			this.dY = this.dY + 45f;
		}
		if (this.continuePossibility)
		{
			if (UIBuilder.createButton(new Rect(this.dX, this.dY, 250f, 40f), this.continueText))
			{
				this.enabled = false;
			}
		}
	}
}
