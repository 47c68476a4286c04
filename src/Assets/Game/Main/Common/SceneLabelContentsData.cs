/// <summary>
/// Holds a lookup table that maps each screen mode (TransitMode) to the settings for its scene
/// label: an optional text key or literal, an optional label color, some flags, and a TransitParam
/// naming a scene and a mode to go to from that screen. GetData finds the row for a mode with a
/// linear search and, for rows colored StageType, swaps in a concrete color chosen from
/// ExternalData.stageTypeIndex. Three static getters map the selected mission's category to a label
/// key, a color and a return target. The mission stamina rows call these getters while the table is
/// built. The mission data must therefore already be set when an instance is created.
/// </summary>
public class SceneLabelContentsData {
	/// <summary>
	/// Every row starts with its TransitMode, and the constructor overload picked depends on the
	/// argument shape. Rows may pass only a TransitParam, a string plus a TransitParam, a string
	/// plus a LabelColor plus a TransitParam, or leading booleans (PresentBox, Unit and the
	/// GashaResult row). Some BattleResult rows end in booleans with no TransitParam at all. The
	/// debug rows pass literal Japanese text where the others pass identifier-style keys such as
	/// "common_name_4". Because this is an instance field initializer, the whole array is rebuilt
	/// each time a SceneLabelContentsData is constructed, before any constructor body runs.
	/// </summary>
	protected SceneLabelContentsAsset[] data = new SceneLabelContentsAsset[]{
		// タイトル
		new SceneLabelContentsAsset(	TransitMode.Title_ClearCacheConfirm			,new TransitParam(SceneList.SceneTitle					,TransitMode.Title_Title				)),
		new SceneLabelContentsAsset(	TransitMode.Title_ClearCaching				,new TransitParam(SceneList.SceneTitle					,TransitMode.Title_Title				)),
		new SceneLabelContentsAsset(	TransitMode.Title_InheritTop				,new TransitParam(SceneList.SceneTitle					,TransitMode.Title_Title				)),
		new SceneLabelContentsAsset(	TransitMode.Title_InheritSelect				,new TransitParam(SceneList.SceneTitle					,TransitMode.Title_Title				)),
		new SceneLabelContentsAsset(	TransitMode.Title_InheritConfirm			,new TransitParam(SceneList.SceneTitle					,TransitMode.Title_Title				)),
		new SceneLabelContentsAsset(	TransitMode.Title_AgreementCheck			,new TransitParam(SceneList.SceneTitle					,TransitMode.Title_Title				)),
		new SceneLabelContentsAsset(	TransitMode.Title_InputSecretCode			,new TransitParam(SceneList.SceneTitle					,TransitMode.Title_Title				)),
		new SceneLabelContentsAsset(	TransitMode.Title_StartAgreementConfirm		,new TransitParam(SceneList.SceneTitle					,TransitMode.Title_AgreementCheck		)),
		new SceneLabelContentsAsset(	TransitMode.Title_StartAgreementJewelConfirm,new TransitParam(SceneList.SceneTitle					,TransitMode.Title_AgreementCheck		)),
		new SceneLabelContentsAsset(	TransitMode.Title_StartPrivacyPolicyConfirm	,new TransitParam(SceneList.SceneTitle					,TransitMode.Title_AgreementCheck		)),
		// 設定
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_Top					,"common_name_6"	,new TransitParam(SceneList.SceneHome	,TransitMode.Home_Home			)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_JewelConfirm			,"common_name_282"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_Agreement_Top			,"common_name_286"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_AgreementConfirm		,"common_name_286"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_BithDayConfirm		,"common_name_286"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Agreement_Top	)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_CopyRight				,"common_name_285"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_GoToTitle				,"common_name_6"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_HelpMain				,"common_name_281"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_Inherit_Top			,"common_name_284"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_LoginConfirm			,"common_name_288"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_Rename				,"common_name_283"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_Setting				,"common_name_35"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_RenameConfirm			,"common_name_283"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Rename	)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_InheritData			,"common_name_284"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Inherit_Top	)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_HelpSub				,"common_name_281"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_HelpMain)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_HelpDescription		,"common_name_281"	,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_HelpSub	)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_PrivacyPolicy			,"system_570"		,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.OtherMenu_RightsExpression		,"system_571"		,new TransitParam(SceneList.SceneOtherMenu	,TransitMode.OtherMenu_Top		)),
		// 友達
		new SceneLabelContentsAsset(	TransitMode.Friend_Top						,"common_name_444"	,new TransitParam(SceneList.SceneFriendMenu	,TransitMode.Friend_Menu_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_Top_Support				,"common_name_377"	,new TransitParam(SceneList.SceneMission	,TransitMode.Mission_PlayMode	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_Top_Request				,"common_name_148"	,new TransitParam(SceneList.SceneFriendMenu	,TransitMode.Friend_Menu_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_Top_Accept				,"common_name_149"	,new TransitParam(SceneList.SceneFriendMenu	,TransitMode.Friend_Menu_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_Top_MailBox				,"common_name_146"	,new TransitParam(SceneList.SceneFriendMenu	,TransitMode.Friend_Menu_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_MailDeleteConfirm		,"common_name_146"	,new TransitParam(SceneList.SceneFriendMenu	,TransitMode.Friend_Menu_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_Top_FriendInviteMailList	,"common_name_508"	,new TransitParam(SceneList.SceneMailBox	,TransitMode.MailBox_MailEdit	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_Top_FirstMeeting			,"common_name_444"	,new TransitParam(SceneList.SceneHome		,TransitMode.Home_Home	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_SortPanel				,"common_name_444"	,new TransitParam(SceneList.SceneFriend		,TransitMode.Friend_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_TypeSort					,"common_name_444"	,new TransitParam(SceneList.SceneFriend		,TransitMode.Friend_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_TypeFilter				,"common_name_444"	,new TransitParam(SceneList.SceneFriend		,TransitMode.Friend_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_Top_Invite_SortPanel		,"common_name_508"	,new TransitParam(SceneList.SceneFriend	,TransitMode.Friend_Top_FriendInviteMailList	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_Top_Invite_TypeSort		,"common_name_508"	,new TransitParam(SceneList.SceneFriend	,TransitMode.Friend_Top_FriendInviteMailList	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_Top_Invite_TypeFilter	,"common_name_508"	,new TransitParam(SceneList.SceneFriend	,TransitMode.Friend_Top_FriendInviteMailList	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_Top_Support_SortPanel	,"common_name_377"	,new TransitParam(SceneList.SceneFriend	,TransitMode.Friend_Top_Support	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_Top_Support_TypeSort		,"common_name_377"	,new TransitParam(SceneList.SceneFriend	,TransitMode.Friend_Top_Support	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_Top_Support_TypeFilter	,"common_name_377"	,new TransitParam(SceneList.SceneFriend	,TransitMode.Friend_Top_Support	)),
		
		new SceneLabelContentsAsset(	TransitMode.Friend_SearchFriend				,"common_name_277"	,new TransitParam(SceneList.SceneFriendMenu	,TransitMode.Friend_Menu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.Friend_MultiTop					,"system_401"		,new TransitParam(SceneList.SceneLocation	,TransitMode.Location_Top_mission_Guest_Setting	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_Detail					,"common_name_457"	,new TransitParam()),
		new SceneLabelContentsAsset(	TransitMode.Friend_FriendConfirm			,"common_name_444"	,new TransitParam(SceneList.SceneFriendMenu	,TransitMode.Friend_Top			)),
		new SceneLabelContentsAsset(	TransitMode.Friend_RequestConfirm			,"common_name_148"	,new TransitParam(SceneList.SceneFriendMenu	,TransitMode.Friend_Top_Request	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_AcceptConfirm			,"common_name_149"	,new TransitParam(SceneList.SceneFriendMenu	,TransitMode.Friend_Top_Accept	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_RequestDeleteConfirm		,"common_name_148"	,new TransitParam(SceneList.SceneFriendMenu	,TransitMode.Friend_Top_Request	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_AcceptDeleteConfirm		,"common_name_149"	,new TransitParam(SceneList.SceneFriendMenu	,TransitMode.Friend_Top_Accept	)),
		new SceneLabelContentsAsset(	TransitMode.Friend_Menu_Top					,"common_name_5"	,new TransitParam(SceneList.SceneHome	,TransitMode.Home_Home		)),
		// お知らせ
		// 友達画面
		new SceneLabelContentsAsset(	TransitMode.MailBox_Top						,"common_name_146"	,new TransitParam(SceneList.SceneFriendMenu	,TransitMode.Friend_Menu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.MailBox_MailDetail				,"common_name_146"	,new TransitParam(SceneList.SceneFriend			,TransitMode.Friend_Top_MailBox			)),
		new SceneLabelContentsAsset(	TransitMode.MailBox_MailEdit				,"system_149"		,new TransitParam(SceneList.SceneLocation		,TransitMode.Location_Top_mission_Host_standby	)),
		new SceneLabelContentsAsset(	TransitMode.MailBox_MailEdit_Mission_Host	,"system_149"		,new TransitParam(SceneList.SceneLocation		,TransitMode.Location_Top_mission_Host_standby	)),
		// 部屋割り
		new SceneLabelContentsAsset(	TransitMode.Location_Top					,"common_name_10"	, new TransitParam(SceneList.SceneUnitMenu		,TransitMode.UnitMenu_Top										)),
		new SceneLabelContentsAsset(	TransitMode.Location_Top_mission_Solo_Setting		    ,"common_name_383"	, new TransitParam(SceneList.SceneFriend		,TransitMode.Friend_Top_Support									)),
		new SceneLabelContentsAsset(	TransitMode.Location_Top_mission_Host_Setting		    ,"common_name_383"	, new TransitParam(SceneList.SceneMission		,TransitMode.Mission_PlayMode									)),
		new SceneLabelContentsAsset(	TransitMode.Location_Top_mission_Guest_Setting		    ,"common_name_383"	, new TransitParam(SceneList.SceneHome			,TransitMode.Home_Home											)),
		new SceneLabelContentsAsset(	TransitMode.Location_Top_mission_Host_standby		    ,"common_name_529"	, new TransitParam(SceneList.SceneLocation		,TransitMode.Location_Top_mission_Host_Setting					)),
		new SceneLabelContentsAsset(	TransitMode.Location_Top_mission_Guest_standby		    ,"common_name_529"	, new TransitParam(SceneList.SceneFriend		,TransitMode.Friend_MultiTop									)),
		new SceneLabelContentsAsset(	TransitMode.Location_Top_ChangePosition		            ,"common_name_10"	, new TransitParam(SceneList.SceneLocation		,TransitMode.Location_Top										)),
		new SceneLabelContentsAsset(	TransitMode.Location_Top_ChangePosition_mission_Solo_Setting ,"common_name_383"	, new TransitParam(SceneList.SceneLocation		,TransitMode.Location_Top_mission_Solo_Setting					)),
		new SceneLabelContentsAsset(	TransitMode.Location_Top_ChangePosition_mission_Host_Setting ,"common_name_383"	, new TransitParam(SceneList.SceneLocation		,TransitMode.Location_Top_mission_Host_Setting					)),
    	new SceneLabelContentsAsset(	TransitMode.Location_Top_ChangePosition_mission_Guest_Setting ,"common_name_383"	, new TransitParam(SceneList.SceneLocation		,TransitMode.Location_Top_mission_Guest_Setting					)),
		new SceneLabelContentsAsset(	TransitMode.Location_SubMission				,"common_name_383"	, new TransitParam(SceneList.SceneLocation		,TransitMode.Location_Top										)),
		new SceneLabelContentsAsset(	TransitMode.Location_SubMission_Mission_Solo,"common_name_383"	, new TransitParam(SceneList.SceneLocation		,TransitMode.Location_Top_mission_Solo_Setting					)),
		new SceneLabelContentsAsset(	TransitMode.Location_SubMission_Mission_Host,"common_name_529"	, new TransitParam(SceneList.SceneLocation		,TransitMode.Location_Top_mission_Host_standby					)),
		new SceneLabelContentsAsset(	TransitMode.Location_SubMission_Mission_Guest,"common_name_529"	, new TransitParam(SceneList.SceneLocation		,TransitMode.Location_Top_mission_Guest_standby					)),
		new SceneLabelContentsAsset(	TransitMode.Location_HostRoomBreakUp		,new TransitParam(SceneList.SceneLocation	,TransitMode.Location_Top_mission_Host_Setting	)),
		new SceneLabelContentsAsset(	TransitMode.Location_GuestRoomBreakUp		,new TransitParam(SceneList.SceneLocation	,TransitMode.Location_Top_mission_Guest_Setting	)),
		new SceneLabelContentsAsset(	TransitMode.Location_ConnectOut				,new TransitParam(SceneList.SceneHome		,TransitMode.Home_Home	)),
		new SceneLabelContentsAsset(	TransitMode.Location_Kickout				,new TransitParam(SceneList.SceneLocation	,TransitMode.Location_Top_mission_Guest_Setting	)),

		// ミッション
		new SceneLabelContentsAsset(	TransitMode.Mission_Story_Stage_Normal		,"common_name_48",	SceneLabelContentsAsset.LabelColor.Blue	,new TransitParam(SceneList.SceneHome		,TransitMode.Home_Home	)),
		new SceneLabelContentsAsset(	TransitMode.Mission_Story_Mission_Normal	,"common_name_48",	SceneLabelContentsAsset.LabelColor.Blue	,new TransitParam(SceneList.SceneMission	,TransitMode.Mission_Story_Stage_Normal	)),
		new SceneLabelContentsAsset(	TransitMode.Mission_Story_Stage_Hard		,"common_name_48",	SceneLabelContentsAsset.LabelColor.Red	,new TransitParam(SceneList.SceneHome		,TransitMode.Home_Home	)),
		new SceneLabelContentsAsset(	TransitMode.Mission_Story_Mission_Hard		,"common_name_48",	SceneLabelContentsAsset.LabelColor.Red	,new TransitParam(SceneList.SceneMission	,TransitMode.Mission_Story_Stage_Hard	)),
		new SceneLabelContentsAsset(	TransitMode.Mission_Event_Stage				,"common_name_49",	SceneLabelContentsAsset.LabelColor.Yellow	,new TransitParam(SceneList.SceneHome		,TransitMode.Home_Home	)),
		new SceneLabelContentsAsset(	TransitMode.Mission_Event_Mission			,"common_name_49",	SceneLabelContentsAsset.LabelColor.Yellow	,new TransitParam(SceneList.SceneMission	,TransitMode.Mission_Event_Stage	)),
		new SceneLabelContentsAsset(	TransitMode.Mission_StaminaRecovery			,getMissionPlayModeBackLanguage	,getMissionPlayModeBackColor	,getMissionPlayModeBackTransit	),
		new SceneLabelContentsAsset(	TransitMode.Mission_StaminaRecoveryJewelError,getMissionPlayModeBackLanguage	,getMissionPlayModeBackColor	,new TransitParam(SceneList.SceneMission	,TransitMode.Mission_StaminaRecovery	)),
		new SceneLabelContentsAsset(	TransitMode.Mission_PlayMode				,"common_name_458"	,SceneLabelContentsAsset.LabelColor.White	,getMissionPlayModeBackTransit	),
		// 戦闘
		new SceneLabelContentsAsset(	TransitMode.Battle_Main			,new TransitParam(SceneList.SceneBattle	,TransitMode.Battle_Menu		)),
		new SceneLabelContentsAsset(	TransitMode.Battle_Menu			,new TransitParam(SceneList.SceneBattle	,TransitMode.Battle_Main		)),
		new SceneLabelContentsAsset(	TransitMode.Battle_GiveUpConfirm,new TransitParam(SceneList.SceneBattle	,TransitMode.Battle_Menu		)),
		new SceneLabelContentsAsset(	TransitMode.Battle_OtherMenu_Setting,new TransitParam(SceneList.SceneBattle	,TransitMode.Battle_Menu	)),
		new SceneLabelContentsAsset(	TransitMode.Battle_CharaDetail	,new TransitParam(SceneList.SceneBattle	,TransitMode.Battle_Main		)),
		
		new SceneLabelContentsAsset(	TransitMode.Battle_ContinueConfirm	,new TransitParam(SceneList.SceneBattle,	TransitMode.Battle_GiveUp	)),
		new SceneLabelContentsAsset(	TransitMode.Battle_GiveUp		,new TransitParam(SceneList.SceneBattle,	TransitMode.Battle_ContinueConfirm	)),
		new SceneLabelContentsAsset(	TransitMode.Battle_Continue		,new TransitParam(SceneList.SceneBattle,	TransitMode.Battle_ContinueConfirm	)),
		
		// バトル結果
		new SceneLabelContentsAsset(	TransitMode.BattleResult_MainReward				,"common_name_254"	,false	,true),
		new SceneLabelContentsAsset(	TransitMode.BattleResult_PaymentItemReward		,"common_name_254"	,false	,true	,true	,new	TransitParam(SceneList.SceneBattleResult	,TransitMode.BattleResult_MainReward)),
		new SceneLabelContentsAsset(	TransitMode.BattleResult_PaymentItem			,"common_name_254"	,false	,true	,true	,new	TransitParam(SceneList.SceneBattleResult	,TransitMode.BattleResult_MainReward)),
		new SceneLabelContentsAsset(	TransitMode.BattleResult_GuestReward			,"common_name_254"	,false	,true),
		new SceneLabelContentsAsset(	TransitMode.BattleResult_FirstMeeting			,"common_name_256"	,false	,true),
		new SceneLabelContentsAsset(	TransitMode.BattleResult_Friend_RequestConfirm	,"common_name_256"	,false	,true	,true	,new	TransitParam(SceneList.SceneBattleResult	,TransitMode.BattleResult_FirstMeeting)),
		// 受取り箱
		new SceneLabelContentsAsset(	TransitMode.PresentBox_Top				,"common_name_7"	,new TransitParam(SceneList.SceneHome	,TransitMode.Home_Home		)),
		new SceneLabelContentsAsset(	TransitMode.PresentBox_AllConfirm		,"common_name_7"	,true	,false	,new	TransitParam(SceneList.ScenePresentBox	,TransitMode.PresentBox_Top	)),
		new SceneLabelContentsAsset(	TransitMode.PresentBox_Confirm			,"common_name_7"	,true	,false	,new	TransitParam(SceneList.ScenePresentBox	,TransitMode.PresentBox_Top	)),
		new SceneLabelContentsAsset(	TransitMode.PresentBox_Error			,"common_name_7"	,true	,false	,new	TransitParam(SceneList.ScenePresentBox	,TransitMode.PresentBox_Top	)),
		// 図鑑
		new SceneLabelContentsAsset(	TransitMode.Unit_Top				,"common_name_15"	,new	TransitParam()),
		new SceneLabelContentsAsset(	TransitMode.Unit_Sort				,"common_name_15"	,true	,false	,new	TransitParam()),
		new SceneLabelContentsAsset(	TransitMode.Unit_TypeSort			,"common_name_15"	,true	,false	,new	TransitParam()),
		new SceneLabelContentsAsset(	TransitMode.Unit_TypeFilter			,"common_name_15"	,true	,false	,new	TransitParam()),
		new SceneLabelContentsAsset(	TransitMode.Unit_MixSelect			,"system_557"		,	new	TransitParam(SceneList.SceneUnitMenu	,TransitMode.UnitMenu_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Unit_MixAddMulti			,"system_558"		, 				new TransitParam(SceneList.SceneMix				,TransitMode.Mix_Top			)),
		new SceneLabelContentsAsset(	TransitMode.Unit_Album_Top			,"common_name_16"	,new TransitParam(SceneList.SceneUnitMenu			,TransitMode.UnitMenu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.Unit_EvolveSelect			,"common_name_13"	, 				new TransitParam(SceneList.SceneUnitMenu			,TransitMode.UnitMenu_Top		)),
		new SceneLabelContentsAsset(	TransitMode.Unit_LocationSelectOne	,"common_name_15"	, 				new TransitParam(SceneList.SceneLocation			,TransitMode.Location_Top		)),
		new SceneLabelContentsAsset(	TransitMode.Unit_LocationSelectOne_Mission_Solo	,"common_name_15"	,new TransitParam(SceneList.SceneLocation	,TransitMode.Location_Top_mission_Solo_Setting	)),
		new SceneLabelContentsAsset(	TransitMode.Unit_LocationSelectOne_Mission_Host	,"common_name_15"	,new TransitParam(SceneList.SceneLocation	,TransitMode.Location_Top_mission_Host_Setting	)),
		new SceneLabelContentsAsset(	TransitMode.Unit_LocationSelectOne_Mission_Guest,"common_name_15"	,new TransitParam(SceneList.SceneLocation	,TransitMode.Location_Top_mission_Guest_Setting	)),
		new SceneLabelContentsAsset(	TransitMode.Unit_LocationAddMulti	,"common_name_15"	, 				new TransitParam(SceneList.SceneLocation			,TransitMode.Location_Top		)),
		new SceneLabelContentsAsset(	TransitMode.Unit_LocationAddMulti_Mission_Solo	,"common_name_15"	,new TransitParam(SceneList.SceneLocation	,TransitMode.Location_Top_mission_Solo_Setting	)),
		new SceneLabelContentsAsset(	TransitMode.Unit_LocationAddMulti_Mission_Host	,"common_name_15"	,new TransitParam(SceneList.SceneLocation	,TransitMode.Location_Top_mission_Host_Setting	)),
		new SceneLabelContentsAsset(	TransitMode.Unit_LocationAddMulti_Mission_Guest	,"common_name_15"	,new TransitParam(SceneList.SceneLocation	,TransitMode.Location_Top_mission_Guest_Setting	)),
		new SceneLabelContentsAsset(	TransitMode.Unit_PvPSelectOne			,"common_name_15"	,			new TransitParam(SceneList.SceneArena	,TransitMode.Arena_Location		)),
		new SceneLabelContentsAsset(	TransitMode.Unit_PvPAddMulti			,"common_name_15"	, 			new TransitParam(SceneList.SceneArena	,TransitMode.Arena_Location		)),
		new SceneLabelContentsAsset(	TransitMode.UnitMenu_Top	,"common_name_2"	,new TransitParam(SceneList.SceneHome		,TransitMode.Home_Home	)),
		// 合成
		new SceneLabelContentsAsset(	TransitMode.Mix_Top					,"common_name_11"	, new TransitParam(SceneList.SceneUnit,TransitMode.Unit_MixSelect		)),
		new SceneLabelContentsAsset(	TransitMode.Mix_RareConfirm			,"common_name_11"	, 				new TransitParam(SceneList.SceneMix,TransitMode.Mix_Top				)),
		new SceneLabelContentsAsset(	TransitMode.Mix_FavoriteConfirm		,"common_name_11"	, 				new TransitParam(SceneList.SceneMix,TransitMode.Mix_Top				)),
		// 進化
		new SceneLabelContentsAsset(	TransitMode.Evolve_Top				,"common_name_13"	, new TransitParam(SceneList.SceneUnit,TransitMode.Unit_EvolveSelect	)),
		new SceneLabelContentsAsset(	TransitMode.Evolve_RareConfirm		,"common_name_13"	, 				new TransitParam(SceneList.SceneEvolve		,TransitMode.Evolve_Top			)),
		// 売却
		new SceneLabelContentsAsset(	TransitMode.Unit_SellAddMulti		,"common_name_14"	, 				new TransitParam(SceneList.SceneUnitMenu,TransitMode.UnitMenu_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Unit_SellRareConfirm	,"common_name_14"	, 				new TransitParam(SceneList.SceneUnit,TransitMode.Unit_SellAddMulti	)),
		new SceneLabelContentsAsset(	TransitMode.Unit_SellConfirm		,"common_name_14"	, 				new TransitParam(SceneList.SceneUnit,TransitMode.Unit_SellAddMulti	)),

		// カード情報
		new SceneLabelContentsAsset(	TransitMode.UnitDetail_Status			,true	,SingleObject<ExternalData>.instance.getDatailCharaData	,new TransitParam()),
		new SceneLabelContentsAsset(	TransitMode.UnitDetail_Status_GetFirst	,false	,SingleObject<ExternalData>.instance.getDatailCharaData	,new TransitParam()),
		new SceneLabelContentsAsset(	TransitMode.UnitDetail_Status_Mix		,false	,SingleObject<ExternalData>.instance.getDatailCharaData	,	new TransitParam(SceneList.SceneMix			,TransitMode.Mix_Top	)),
		new SceneLabelContentsAsset(	TransitMode.UnitDetail_Status_Evolve	,false	,SingleObject<ExternalData>.instance.getDatailCharaData	,	new TransitParam(SceneList.SceneUnit		,TransitMode.Unit_EvolveSelect	)),
		new SceneLabelContentsAsset(	TransitMode.UnitDetail_Status_Gasha		,false	,SingleObject<ExternalData>.instance.getDatailCharaData	,	new TransitParam(SceneList.SceneGacha	,TransitMode.Gasha_Top	)),
		// ショップ
		new SceneLabelContentsAsset(	TransitMode.Shop_MenuTop					,"common_name_4",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome	,TransitMode.Home_Home	)),
		new SceneLabelContentsAsset(	TransitMode.Shop_AgeConfirm					,"common_name_40",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop	,TransitMode.Shop_MenuTop	)),
		new SceneLabelContentsAsset(	TransitMode.Shop_AgeReconfirm				,"common_name_40",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop	,TransitMode.Shop_AgeConfirm	)),
		new SceneLabelContentsAsset(	TransitMode.Shop_JewellPurchase				,"common_name_40",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop	,TransitMode.Shop_MenuTop	)),
		new SceneLabelContentsAsset(	TransitMode.Shop_StaminaRecovery			,"common_name_4",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop	,TransitMode.Shop_MenuTop	)),
		new SceneLabelContentsAsset(	TransitMode.Shop_UnitListExtend				,"common_name_4",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop	,TransitMode.Shop_MenuTop	)),
		new SceneLabelContentsAsset(	TransitMode.Shop_FriendListExtend			,"common_name_4",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop	,TransitMode.Shop_MenuTop	)),
		new SceneLabelContentsAsset(	TransitMode.Shop_RecoverArenaPoint			,"common_name_4",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop	,TransitMode.Shop_MenuTop	)),
		new SceneLabelContentsAsset(	TransitMode.Shop_StaminaRecoveryJewelError	,"common_name_4",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop	,TransitMode.Shop_StaminaRecovery	)),
		new SceneLabelContentsAsset(	TransitMode.Shop_UnitListExtendJewelError	,"common_name_4",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop	,TransitMode.Shop_UnitListExtend	)),
		new SceneLabelContentsAsset(	TransitMode.Shop_FriendListExtendJewelError	,"common_name_4",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop	,TransitMode.Shop_FriendListExtend	)),
		new SceneLabelContentsAsset(	TransitMode.Shop_RecoverArenaPointJewelError,"common_name_4",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop	,TransitMode.Shop_RecoverArenaPoint	)),
		new SceneLabelContentsAsset(	TransitMode.Shop_AgeError					,"common_name_40",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneShop	,TransitMode.Shop_AgeConfirm		)),
		// ガシャ
		new SceneLabelContentsAsset(	TransitMode.Gasha_Top				,"common_name_3",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneHome	,TransitMode.Home_Home	)),

		new SceneLabelContentsAsset(	TransitMode.Gasha_FriendGashaConfirm,"common_name_37",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneGacha	,TransitMode.Gasha_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Gasha_RareGashaConfirm	,"common_name_36",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneGacha	,TransitMode.Gasha_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Gasha_EventGashaConfirm	,"common_name_36",	SceneLabelContentsAsset.LabelColor.Normal, new TransitParam(SceneList.SceneGacha	,TransitMode.Gasha_Top	)),
		// ガシャ演出
		new SceneLabelContentsAsset(	TransitMode.GashaResult_Result				,"system_426"	,false	,new TransitParam()),
		// 無幻城
		new SceneLabelContentsAsset(	TransitMode.Arena_Top							,"common_name_55",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneHome	,TransitMode.Home_Home	)),
		new SceneLabelContentsAsset(	TransitMode.Arena_RewardFloor					,"common_name_55",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Arena_RewardRanking					,"common_name_55",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Arena_RankingGeneral				,"common_name_55",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Arena_RankingFriend					,"common_name_55",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Arena_RankingAround					,"common_name_55",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Arena_RankingRecordList				,"common_name_55",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Arena_Confirm						,"common_name_55",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Arena_ConfirmRecoverArenaPoint		,"common_name_55",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Arena_ConfirmRecoverArenaPointJewelError,"common_name_55",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Arena_Result						,"common_name_55",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Arena_Location						,"common_name_496",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_Top	)),
		new SceneLabelContentsAsset(	TransitMode.Arena_Location_Top_ChangePosition	,"common_name_496",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_Location	)),
		new SceneLabelContentsAsset(	TransitMode.Arena_RankingRecord					,"common_name_55",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_RankingRecordList	)),
		
		new SceneLabelContentsAsset(	TransitMode.Arena_OpponentTeamConfirm			,"common_name_55",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_RankingGeneral	)),
		new SceneLabelContentsAsset(	TransitMode.Arena_RecordOpponentTeamConfirm		,"common_name_55",	SceneLabelContentsAsset.LabelColor.Violet, new TransitParam(SceneList.SceneArena	,TransitMode.Arena_RankingRecord	)),
		
		// デバッグAPI確認ツール
		new SceneLabelContentsAsset(	TransitMode.Debug_APITop				,"デバックトップページ"	,new TransitParam(SceneList.SceneHome			,TransitMode.Home_Home				)),
		new SceneLabelContentsAsset(	TransitMode.Debug_FriendAPI				,"フレンド関連API"		,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_APITop			)),
		new SceneLabelContentsAsset(	TransitMode.Debug_PlayerAPI				,"プレイヤー関連API"		,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_APITop			)),
		new SceneLabelContentsAsset(	TransitMode.Debug_CharaAPI				,"キャラクター関連API"	,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_APITop			)),
		new SceneLabelContentsAsset(	TransitMode.Debug_MissionAPI			,"ミッション関連API"		,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_APITop			)),
		new SceneLabelContentsAsset(	TransitMode.Debug_PvPAPI				,"PvP関連API"			,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_APITop			)),
		new SceneLabelContentsAsset(	TransitMode.Debug_SystemAPI				,"システム関連API"		,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_APITop			)),

		new SceneLabelContentsAsset(	TransitMode.Debug_StaminaInput			,"スタミナ入力"			,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_PlayerAPI		)),
		new SceneLabelContentsAsset(	TransitMode.Debug_ModItemSelect			,"所持数変更するアイテム選択"	,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_PlayerAPI		)),
		new SceneLabelContentsAsset(	TransitMode.Debug_ModItemInput			,"アイテム所持数入力"	,new TransitParam(SceneList.SceneDebugAPI			,TransitMode.Debug_ModItemSelect		)),
		new SceneLabelContentsAsset(	TransitMode.Debug_PvPEnergyInput		,"無幻城用行動力入力"			,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_PvPAPI		)),
		new SceneLabelContentsAsset(	TransitMode.Debug_ModPvPPointInput		,"無幻城ポイント入力"			,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_PvPAPI		)),
		new SceneLabelContentsAsset(	TransitMode.Debug_ModPvPWinLoseInput	,"無幻城勝敗数入力"			,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_PvPAPI		)),
		new SceneLabelContentsAsset(	TransitMode.Debug_PlayerRankInput		,"忍ランク入力"				,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_PlayerAPI		)),
		new SceneLabelContentsAsset(	TransitMode.Debug_AddExpInput			,"プレイヤー追加経験値入力"	,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_PlayerAPI		)),
		new SceneLabelContentsAsset(	TransitMode.Debug_ListExtendSelect		,"リスト拡張"	,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_PlayerAPI		)),
		new SceneLabelContentsAsset(	TransitMode.Debug_ListExtending			,"リスト拡張"	,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_PlayerAPI		)),

		new SceneLabelContentsAsset(	TransitMode.Debug_TutorialInput			,"チュートリアル進行入力"	,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_SystemAPI		)),
		new SceneLabelContentsAsset(	TransitMode.Debug_ModLoginInput			,"ログイン回数入力"	,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_SystemAPI		)),

		new SceneLabelContentsAsset(	TransitMode.Debug_ModMissionSelect		,"ミッション更新選択"	,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_MissionAPI		)),
		new SceneLabelContentsAsset(	TransitMode.Debug_MissionSupport		,"ミッション助っ人情報追加"	,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_MissionAPI		)),

		new SceneLabelContentsAsset(	TransitMode.Debug_AddChara				,"キャラクター追加"	,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_CharaAPI		)),
		new SceneLabelContentsAsset(	TransitMode.Debug_ModChara				,"キャラクター更新"	,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_CharaAPI		)),
		new SceneLabelContentsAsset(	TransitMode.Debug_ModBook				,"図鑑更新"	,new TransitParam(SceneList.SceneDebugAPI		,TransitMode.Debug_CharaAPI		)),
		
	};

	/// <summary>
	/// Returns the label color for the currently selected mission's category: Story gives Blue,
	/// Hard gives Red, Event gives Yellow, and any other value gives White. These match the fixed
	/// colors given to the Mission_Story_*_Normal, Mission_Story_*_Hard and Mission_Event_* rows in
	/// the table. The Mission_StaminaRecovery rows pass this getter's value into their
	/// constructors. That value is read once, when the table is built, so a later change of mission
	/// category does not recolor an existing instance's rows.
	/// </summary>
	public static SceneLabelContentsAsset.LabelColor getMissionPlayModeBackColor{
		get{
			// Reads the category fresh on every call through
			// SingleObject<ExternalData>.instance.userInfo.selectMissionData and casts it to
			// GameConfig.StageCategory, so userInfo and selectMissionData must both be set
			// whenever this getter runs. That includes construction of this class, because the
			// array initializer above calls it. The cast does not validate the number. A category
			// value with no named case falls through to the default branch instead of failing.
			switch( (GameConfig.StageCategory)SingleObject<ExternalData>.instance.userInfo.selectMissionData.category ){
				case GameConfig.StageCategory.Story:	{		return SceneLabelContentsAsset.LabelColor.Blue;	}	break;
				case GameConfig.StageCategory.Hard:		{		return SceneLabelContentsAsset.LabelColor.Red;	}	break;
				case GameConfig.StageCategory.Event:	{		return SceneLabelContentsAsset.LabelColor.Yellow;	}	break;
				// Fallback for any category other than Story, Hard or Event, including numeric
				// values outside the enum's named members. White is also the fixed color of the
				// Mission_PlayMode row, so an unrecognized category gives the stamina screens the
				// same color as the play-mode screen.
				default:{		return SceneLabelContentsAsset.LabelColor.White;	}	break;
			}
		}
	}
	
	/// <summary>
	/// Returns the label string key for the selected mission's category, using the same switch
	/// shape as the color and transit getters. For example, a selected mission with category Event
	/// yields "common_name_49", the same key the Mission_Event_Stage and Mission_Event_Mission rows
	/// use. Story, Hard and unknown categories all yield "common_name_48". The table passes this
	/// value to both Mission_StaminaRecovery rows when the instance is constructed.
	/// </summary>
	public static string getMissionPlayModeBackLanguage{
		get{
			switch( (GameConfig.StageCategory)SingleObject<ExternalData>.instance.userInfo.selectMissionData.category ){
				// Story and Hard return the same key, matching the table, where both the Normal
				// and Hard story rows use "common_name_48" and differ only in color (Blue versus
				// Red).
				case GameConfig.StageCategory.Story:	{		return "common_name_48";	}	break;
				case GameConfig.StageCategory.Hard:		{		return "common_name_48";	}	break;
				case GameConfig.StageCategory.Event:	{		return "common_name_49";	}	break;
				// Unknown categories reuse the story key instead of an empty string, so the label
				// is never left without a key even when the color falls back to White.
				default:{		return "common_name_48";	}	break;
			}
		}
	}

	/// <summary>
	/// Returns the scene and mode to go to from the mission stamina and play-mode screens, chosen
	/// by the selected mission's category. For example, category Hard returns SceneMission with
	/// Mission_Story_Mission_Hard, and that row in turn points to Mission_Story_Stage_Hard, which
	/// points to Home_Home. Any category not listed returns SceneHome with Home_Home directly.
	/// Mission_StaminaRecovery and Mission_PlayMode take this value when the table is built.
	/// Mission_StaminaRecoveryJewelError instead points to Mission_StaminaRecovery and reaches this
	/// result through that row.
	/// </summary>
	public static TransitParam getMissionPlayModeBackTransit{
		get{
			switch( (GameConfig.StageCategory)SingleObject<ExternalData>.instance.userInfo.selectMissionData.category ){
				// Each call builds a new TransitParam, so callers of the getter never share an
				// instance. The table's rows, however, keep the one instance produced during
				// construction.
				case GameConfig.StageCategory.Story:	{		return new TransitParam(SceneList.SceneMission	,TransitMode.Mission_Story_Mission_Normal	);	}	break;
				case GameConfig.StageCategory.Hard:		{		return new TransitParam(SceneList.SceneMission	,TransitMode.Mission_Story_Mission_Hard		);	}	break;
				case GameConfig.StageCategory.Event:	{		return new TransitParam(SceneList.SceneMission	,TransitMode.Mission_Event_Mission			);	}	break;
				// Sends the player straight home when the category is not one of the three mission
				// kinds. This skips the stage and mission list screens that the other branches
				// lead to.
				default:{		return new TransitParam(SceneList.SceneHome	,TransitMode.Home_Home	);	}	break;
			}
		}
	}

	/// <summary>
	/// Returns the table row whose mode equals _mode, or whatever ArrayExtention.Find yields when
	/// no row matches; the null check below covers that case. The row returned is the object stored
	/// in this instance's array, not a copy. Worked example: GetData(TransitMode.Shop_AgeReconfirm)
	/// finds the row with key "common_name_40", color Normal and target SceneShop/Shop_AgeConfirm.
	/// Normal is not StageType, so the row comes back unchanged.
	/// </summary>
	public SceneLabelContentsAsset GetData(TransitMode _mode){

		// Searches this instance's array with a predicate that compares only the mode, so cost
		// grows with the table length on every call. If two rows were ever given the same mode,
		// which one comes back is up to ArrayExtention.Find. Keeping modes unique in the table
		// avoids depending on that.
		SceneLabelContentsAsset ret = ArrayExtention.Find<SceneLabelContentsAsset>(this.data,delegate(SceneLabelContentsAsset p) {
			return p.mode == _mode;
		});

		// StageType is a placeholder color resolved at lookup time, not when the table is built,
		// unlike the mission getters above. The row's color field is overwritten in place. A later
		// GetData for the same mode on this instance therefore sees the concrete color and skips
		// this block, even if stageTypeIndex has changed in between.
		if(ret != null && ret.color == SceneLabelContentsAsset.LabelColor.StageType){
			// Maps stageTypeIndex to a color: 0 gives Blue, 1 gives Yellow, 2 gives Red. The cases
			// are listed in the order 1, 2, 0, which has no effect on matching. Any other index
			// matches no case, so the row keeps StageType and is returned that way, and the next
			// lookup will try to resolve it again.
			switch(SingleObject<ExternalData>.instance.stageTypeIndex){
				case 1:
				{
					// Index 1 becomes Yellow, the same color the table uses for the event mission
					// rows.
					ret.color = SceneLabelContentsAsset.LabelColor.Yellow;
				}
				break;
				case 2:
				{
					// Index 2 becomes Red, the same color the table uses for the hard story rows.
					ret.color = SceneLabelContentsAsset.LabelColor.Red;
				}
				break;
				case 0:
				{
					// Index 0 becomes Blue, the same color the table uses for the normal story
					// rows.
					ret.color = SceneLabelContentsAsset.LabelColor.Blue;
				}
				break;
			}
		}
		
		// The caller gets the shared row object. Any changes the caller makes to it, such as to
		// its color, persist in this instance's table and show up in later GetData calls for the
		// same mode.
		return ret;
	}
}
