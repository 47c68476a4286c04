/*
 * Each frame, Update keeps a cached PvP energy count and a reference timestamp, gets the remaining
 * seconds from ed.userInfo.UpdatePvPEnergy, and passes them to UpdateStaminaInfo.
 * UpdateStaminaInfo lights one lamp per stamina point and shows an mm:ss countdown. Both cached
 * values are static, so every instance shares them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonPvPEnergyInfo
	: LanguageUtil
{
    public  GameObject		energyParent;
	public  UILabel			energyDate;
	public	List<UISprite>	energys;
	public	List<UISprite>	energys_aura1;
	public	List<UISprite>	energys_aura2;
	public	List<UISprite>	energys_aura3;

	/// <summary>
	/// Reference time handed to UpdatePvPEnergy; it is re-derived whenever the stored energy
	/// differs from currentPvPEnergy.
	/// </summary>
	static int				lastUpdataTime = 0;

	private static uint currentPvPEnergy = 4;

	public void Awake()
	{
	}

	private void OnEnable()
	{
			
	}


	public void UpdateStaminaInfo( int _time )
	{
		uint					staminaValue = this.ed.getPvPStamina;
		uint					staminaMax = 3;

        // With no open PvP id, every lamp is turned off and the whole block is hidden.
        if (ed.getOpenPvPId < 1)
        {
            for (int i = 0; i < energys.Count; i++)
            {
                energys[i].spriteName = "pvp_lamp_off";
                energys_aura1[i].spriteName = "none";
                energys_aura2[i].spriteName = "none";
                energys_aura3[i].spriteName = "none";
            }

            energyParent.SetActive(false);
        }
        else
        {

            for (int i = 0; i < energys.Count; i++)
            {
                energys[i].spriteName = (i < staminaValue) ? "pvp_lamp_on" : "pvp_lamp_off";
                energys_aura1[i].spriteName = (i < staminaValue) ? "effect_shin" : "none";
                energys_aura2[i].spriteName = (i < staminaValue) ? "reaching_number_bg" : "none";
                energys_aura3[i].spriteName = (i < staminaValue) ? "reaching_number_bg" : "none";
            }

            // The countdown is visible only while stamina is below 3.
            energyParent.SetActive(staminaValue < staminaMax);

            // _time 3725 gives 62 % 60 = 2 minutes and 5 seconds, shown as 02:05.
            energyDate.text = string.Format("{0:00}:{1:00}", ((_time / 60) % 60), (_time % 60));
        }
		

        
	}

	private void Start() 
	{		

	}

	private void Update() 
	{
		if ( currentPvPEnergy != this.ed.userInfo.playerData.u_status.pvp_energy )
        {
			lastUpdataTime = TimeUtil.GetNowTime() - ( int )ed.userInfo.playerData.u_status.pvp_energy_recovery_time + ( int )ed.userInfo.playerData.u_status.pvp_energy_next_recovery_time;
			currentPvPEnergy = this.ed.userInfo.playerData.u_status.pvp_energy;
		}

		int		time = ed.userInfo.UpdatePvPEnergy( lastUpdataTime );

		// If UpdatePvPEnergy changed the stored energy, the countdown reference restarts from the
		// current time.
		if ( currentPvPEnergy != this.ed.userInfo.playerData.u_status.pvp_energy )
		{
			lastUpdataTime = TimeUtil.GetNowTime();
			currentPvPEnergy = this.ed.userInfo.playerData.u_status.pvp_energy;
		}

		UpdateStaminaInfo( time );
	}
}
