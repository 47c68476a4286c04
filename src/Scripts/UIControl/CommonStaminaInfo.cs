/*
 * Shows the player's stamina as a bar sized by its fraction of the rank maximum, a current/max
 * label and a minutes:seconds countdown. Each frame, Update rebases a recovery timestamp when the
 * stored stamina changes. It passes that timestamp to ed.userInfo.UpdateStamina and, about once a
 * second, feeds the returned seconds to UpdateStaminaInfo. StartStaminaAnime animates the bar from
 * an older value up to the current one. While it runs, animationFlag keeps UpdateStaminaBar from
 * overwriting the width.
 */
using System.Collections;

using UnityEngine;
using System.Collections.Generic;

public class CommonStaminaInfo 
	: LanguageUtil
{
	public UISprite			stamina;
	public GameObject		staminaParent;
    public UILabel			staminaDate;
    public UILabel			staminaLabel;
	public float			barSpeed = 60.0f;
	private uint			currentStamina;
    private Coroutine		coroutine;

	private int				staminaWidth;
	private int				lastUpdataTime;
	private float			wait = 0f;
	private bool			animationFlag = false;

	public void Awake()
	{
		// Full bar width is captured once, so stamina.width must be at its full size when Awake
		// runs.
		staminaWidth = this.stamina.width;
	}

	public void UpdateStaminaBar( int maxStamina )
	{
        if (stamina != null)
        {
            int staminaValue = (int)this.ed.getStamina;

            // While an animation runs, the coroutine owns the bar width.
            if ( animationFlag == false )
            {
                if ( staminaValue == 0 )
                {
                    this.stamina.gameObject.SetActive( false );
                }
                else
                {
                    this.stamina.gameObject.SetActive( true );
                    // Example: full width 200 with stamina 30 of 60 gives 100. Stamina above the
                    // maximum clamps to full width.
                    this.stamina.width = ( int )( staminaWidth * Mathf.Clamp01( ( float )staminaValue / ( float )maxStamina ) );
                }
            }
        }
	}


	public void UpdateStaminaInfo( int _time )
	{
		uint					rankValue = this.ed.getPlayerRank;
		uint					staminaValue = this.ed.getStamina;
		uint					staminaMax = this.ed.GetRankTable( ( int )rankValue ).stamina;

	    // Stamina over the rank maximum is tinted with an NGUI colour tag, e.g. 75 of 60 shows as
	    // [FF4500FF]75[-]/60.
	    if (staminaValue > staminaMax)
	    {
	        staminaLabel.text = "[FF4500FF]" + staminaValue + "[-]" + "/" + staminaMax;
	    }
	    else
	    {
	        staminaLabel.text = staminaValue + "/" + staminaMax;
	    }

		int seconds = _time % 60;
		// Example: _time 125 shows 02:05. Whole hours are dropped by the % 60.
		staminaDate.text = string.Format( "{0:00}:{1:00}", ( ( _time / 60 ) % 60 ), seconds );

		// The bar is redrawn once per whole minute of countdown.
		if ( seconds == 0 )
		{
			UpdateStaminaBar( ( int )staminaMax );
		}

		staminaParent.SetActive( staminaValue < staminaMax );
	}

	private void Start() 
	{	
	}

	private void Update() 
	{
        if (ed.userInfo.playerData.u_status == null) return;
		// A zero lastUpdataTime marks the first frame and forces the initial setup.
		if ( currentStamina != ed.userInfo.playerData.u_status.stamina || lastUpdataTime == 0 )
        {
			// The base timestamp is the current time minus stamina_recovery_time plus
			// stamina_next_recovery_time.
			lastUpdataTime = TimeUtil.GetNowTime() - ( int )ed.userInfo.playerData.u_status.stamina_recovery_time + ( int )ed.userInfo.playerData.u_status.stamina_next_recovery_time;
			currentStamina = ed.userInfo.playerData.u_status.stamina;
			int max = ( int )this.ed.GetRankTable( ( int )ed.getPlayerRank ).stamina;
			UpdateStaminaBar( max );
		}

		int		time = ed.userInfo.UpdateStamina( lastUpdataTime );

		// If the UpdateStamina call changed the stored stamina, the base restarts from now.
		if ( currentStamina != ed.userInfo.playerData.u_status.stamina )
		{
			lastUpdataTime = TimeUtil.GetNowTime();
			currentStamina = ed.userInfo.playerData.u_status.stamina;
		}

		wait += Time.deltaTime;

		// Resetting wait to zero drops leftover time, so refreshes come roughly, not exactly, once
		// per second.
		if ( wait >= 1f )
		{
			wait = 0f;
			UpdateStaminaInfo( time );
		}
	}

	private IEnumerator CoroutineStaminaAnimation( int _value, System.Action _endCallback )
	{
        this.stamina.gameObject.SetActive( true );

		RankTableData	nowRankData = this.ed.GetRankTable( ( int )ed.getPlayerRank );
		int				max = ( int )nowRankData.stamina;
		float			target = ( float )ed.getStamina;
		// The bar starts _value below the current stamina and moves _value / barSpeed per frame.
		// For example, _value 30 with barSpeed 60 adds 0.5 per frame for 60 frames.
		float			now = ( float )ed.getStamina - _value;
		float			vary = _value / barSpeed;

		bool			loopFlag = true;

		animationFlag = true;

		while ( loopFlag == true )
		{
			now += vary;

			// Values above 1 stop once now reaches the target, and values of 1 or less stop once
			// now is at or below it. For 0 or 1 that already holds on the first frame.
			if ( _value > 1f && now >= target || _value <= 1f && now <= target )
			{
				now = target; 
				loopFlag = false;
			}

			// At or below zero the bar is hidden instead of being given zero width.
			if ( now <= 0f )
			{
				stamina.gameObject.SetActive( false );
			}
			else
			{
				this.stamina.width = ( int )( staminaWidth * Mathf.Clamp01( now / ( float )max ) );
			}

			yield return null;
		}

		animationFlag = false;

		// The callback runs only when the animation completes; StopAnimetion ends the coroutine
		// without it.
		_endCallback();

		yield break;
	}

	public void StartStaminaAnime( int _value, System.Action _endCallback )
	{
		coroutine = StartCoroutine( CoroutineStaminaAnimation( _value, _endCallback ) );
	}

	public void StopAnimetion()
	{
		if(coroutine != null)
        {
			StopCoroutine( coroutine );
			// Clearing the flag lets UpdateStaminaBar resume. The bar keeps its mid-animation
			// width until the next redraw.
			animationFlag = false;
        }
	}
}
