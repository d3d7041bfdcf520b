/*
 * Enables or greys out the two stardust gacha buttons based on the player's stardust ticket count,
 * and opens the stardust gacha popup after a fade when either button is pressed. Open reads the
 * ticket count from the game info every time it runs. Each press handler subscribes Open to the
 * popup's completion event, so the button states are recomputed once the popup reports completion.
 */
using System;
using UnityEngine;

public class csGachaThiefTabStardust : csGachaThiefTabBase
{
	/// <summary>
	/// Tickets needed for the multi draw. Open compares with &lt;=, so exactly 10 tickets enables
	/// the button.
	/// </summary>
	private const int kVALUE_MULTI_STARDUST = 10;

	private const int kVALUE_SINGLE_STARDUST = 1;

	[SerializeField]
	private UIButton _buttonMulti;

	[SerializeField]
	private UISprite _spriteButtonMulti;

	[SerializeField]
	private UIButton _buttonSingle;

	[SerializeField]
	private UISprite _spriteButtonSingle;

	public override void Open()
	{
		var itemInfoThief = C.GM().GameInfo.getItemInfo<ItemInfoThief>();
		int stardustTicket = itemInfoThief.StardustTicket;

		// Example: 9 tickets disables the multi button but enables the single one, and 0 tickets
		// disables both.
		if (kVALUE_MULTI_STARDUST <= stardustTicket)
		{
			_buttonMulti.isEnabled = true;
			_spriteButtonMulti.color = Color.white;
		}
		else
		{
			_buttonMulti.isEnabled = false;
			_spriteButtonMulti.color = Color.gray;
		}

		if (kVALUE_SINGLE_STARDUST <= stardustTicket)
		{
			_buttonSingle.isEnabled = true;
			_spriteButtonSingle.color = Color.white;
		}
		else
		{
			_buttonSingle.isEnabled = false;
			_spriteButtonSingle.color = Color.gray;
		}
	}

	public void OnPlayStardustMulti()
	{
		// Presses are ignored while the close button animation is running.
		if (csThiefCloseButton.IsAnimating)
		{
			return;
		}

		// The popup is created inside the fade-out callback. The screen then fades back in, and
		// the finished animation object is removed if one was passed.
		csMoveSceneAnimation.FadeOutAlpha(delegate(csMoveSceneAnimation anim)
		{
			csThiefGachaStardustPopop popup = csThiefGachaStardustPopop.showPopup(csThiefGachaStardustPopop.TicketTypes.Multi);
			popup.evGachaComplete += delegate
			{
				Open();
			};

			csMoveSceneAnimation.FadeInAlpha(null);
			if (anim != null)
			{
				anim.Remove();
			}
		});
	}

	public void OnPlayStardustSingle()
	{
		if (csThiefCloseButton.IsAnimating)
		{
			return;
		}

		csMoveSceneAnimation.FadeOutAlpha(delegate(csMoveSceneAnimation anim)
		{
			csThiefGachaStardustPopop popup = csThiefGachaStardustPopop.showPopup(csThiefGachaStardustPopop.TicketTypes.Single);
			popup.evGachaComplete += delegate
			{
				Open();
			};

			csMoveSceneAnimation.FadeInAlpha(null);
			if (anim != null)
			{
				anim.Remove();
			}
		});
	}
}
