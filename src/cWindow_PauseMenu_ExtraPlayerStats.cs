/*
 * A passive side panel that shows one player's title and four stats (max health, level, attack,
 * defence) beside the pause menu. Request chooses player 1 or 2, refuses to open for player 2 on
 * mobile or outside two-player mode, and activates the window; onActivated then calls sync to fill
 * the text and starts the fade.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class cWindow_PauseMenu_ExtraPlayerStats : cWindow
{
	public TextMeshProUGUI m_Title;

	public TextMeshProUGUI[] m_Text_StatTitles;
	public TextMeshProUGUI[] m_Text_StatValues;

	public bool m_IsForPlayer2;

	#region Prepping
	private void Awake()
	{
		mOriginalLocalScale = transform.localScale;
		mWindowType = cWindow.WINDOWTYPE_PASSIVE;
	}
	void Start()
	{
		gameObject.SetActive(false);
	}
	public override void fullyInit()
	{
		if (mHasFullyInit) { return; }
		mHasFullyInit = true;

		mPositionAnchorX = 0.5f;
		mPositionAnchorY = 0.5f;
		windowPosition_Set();

		backdrop_Create(transform.Find("backdrop"), null);

		buttons_RecalcAllPixelSizes();

		initLayout();
	}
	public void initLayout()
	{

	}
	#endregion

	#region Visual
	public override void onActivated()
	{
		sync(true);
		if (mCanvasGroupFader)
		{
			mCanvasGroupFader.requestFade();
		}
	}
	public override void onDeactivated()
	{
		//doNothing.
	}
	/// <summary>
	/// Player index 0 or 1 comes from m_IsForPlayer2; a missing player means the panel stays
	/// closed.
	/// </summary>
	public void Request()
	{
		mLinkedPlayer = cPlayer.getPlayer(m_IsForPlayer2 ? 1 : 0);

		if(mLinkedPlayer == null) { return; }

		if (m_IsForPlayer2 && (cUtil.isMobile() || !cPlayer.m2PlayerModeActive)) { return; }

		setActive(true, true);
	}
	public void sync(bool firstTime)
	{
		if (!mIsActive)
		{
			return;
		}
		fullyInit();

		// The player is looked up again here, so sync reflects whoever holds that slot at this
		// moment.
		mLinkedPlayer = cPlayer.getPlayer(m_IsForPlayer2 ? 1 : 0);
		if (mLinkedPlayer == null) { return; }

		cEntity target = mLinkedPlayer.mCurrentlyControllingEntity;

		if (!m_IsForPlayer2)
		{
			if (m_Title)
			{
				// With one player the title is the Flewfie character's name; in two-player mode it
				// reads "Player 1".
				m_Title.text = cPlayer.m2PlayerModeActive ? "Player 1" : DBCharacter.get(DBCharacterTQ.characterEnum.Flewfie).getName_NoColor();
			}
		}
		else
		{
			if (m_Title)
			{
				m_Title.text = "Player 2";
			}
		}

		sync_Stat(0, "Max Health:", (int)target.mStatTHP);
		sync_Stat(1, "Level:", target.mPlayerData.mLevel);

		sync_Stat(2, "Attack:", (int)target.mPlayerData.m_NewStat_AttackBonus);
		sync_Stat(3, "Defence:", (int)target.mPlayerData.m_NewStat_DefenceBonus);
	}
	private void sync_Stat(int statIndex, string title, int value)
	{
		// Missing arrays or an index past their length skip that row, so a panel with fewer text
		// fields still works.
		TextMeshProUGUI t = m_Text_StatTitles != null && statIndex < m_Text_StatTitles.Length ? m_Text_StatTitles[statIndex] : null;
		TextMeshProUGUI t2 = m_Text_StatValues != null && statIndex < m_Text_StatValues.Length ? m_Text_StatValues[statIndex] : null;

		if (t != null)
		{
			t.text = title;
		}
		if (t2 != null)
		{
			t2.text = value.ToString();
		}
	}
	#endregion
}
