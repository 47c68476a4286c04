using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.MultiplayCode;
using Net;

// ================================================================================================================================
public class FriendPageManager : ManagerPageBase
{
	public Transform rootPageFriendTop;
	public Transform rootPageFriendDetail;

	public Transform rootPageSortPanel;
	public Transform rootPageTypeSort;
	public Transform rootPageTypeFilter;

	public Transform rootPageFriendReload;

	public Transform rootPageFriendMultiTop;

	public Transform rootPageSearchFriend;

	public Transform rootPageFriendConfirm;
	public Transform rootPageFriendAcceptConfirm;
	public Transform rootPageFriendRequestConfirm;

	public Transform rootPageMailDeleteConfirm;
	public Transform rootPageAcceptDeleteConfirm;
	public Transform rootPageRequestDeleteConfirm;

	PageFriendDetail		pageFriendDetail;
	PageTypeSort			pageTypeSort;
	PageTypeFilter			pageTypeFilter;
	PageFriendReload		pageFriendReload;
	PageFriendConfirm		pageFriendConfirm;
	PageFriendAcceptConfirm	pageFriendAcceptConfirm;
	PageFriendRequestConfirm pageFriendRequestConfirm;
	PageMailDeleteConfirm	pageMailDeleteConfirm;
	PageAcceptDeleteConfirm	pageAcceptDeleteConfirm;
	PageRequestDeleteConfirm pageRequestDeleteConfirm;

	//------------------------
	public DataPageFriendDetail		dataPageFriendDetail;
	public DataPageFriendMultiTop	dataPageFriendMultiTop;

	
	public DataPageFriendTop		dataPageFriendTop;
	public DataSearchFriend			dataSearchFriend;
	public DataPageSort				dataPageSort;
	public DataPageTypeFilter		dataPageTypeFilter;
	public DataPageTypeSort			dataPageTypeSort;

	// ********************************************************************************************************************
	// ページのセットアップ
	public override void Awake()
	{
		base.Awake();

		// 初期シーン設定
		SetParam(SceneList.SceneFriend);
	}

	// ********************************************************************************************************************
	IEnumerator Start()
	{
		while( SceneManager.isInitializeCommon == false )
		{
			yield return null;
		}
		dataPageSort.sortPanel.SetActive(true);

		pages.AddPage( new PageFriendTop(this, rootPageFriendTop) );
		pages.AddPage( pageFriendDetail			= new PageFriendDetail(this, rootPageFriendDetail) );

		// ソート・フィルター
		pages.AddPage( new PageSortPanel(this, rootPageSortPanel) );
		pages.AddPage( pageTypeSort				= new PageTypeSort(this, rootPageTypeSort) );
		pages.AddPage( pageTypeFilter			= new PageTypeFilter(this, rootPageTypeFilter) );

		pages.AddPage( pageFriendReload			= new PageFriendReload(this, rootPageFriendReload) );

		pages.AddPage( new PageFriendMultiTop(this, rootPageFriendMultiTop) );
		pages.AddPage( new PageSearchFriend(this, rootPageSearchFriend) );

		pages.AddPage( pageFriendConfirm		= new PageFriendConfirm(this, rootPageFriendConfirm) );
		pages.AddPage( pageFriendAcceptConfirm	= new PageFriendAcceptConfirm(this, rootPageFriendAcceptConfirm) );
		pages.AddPage( pageFriendRequestConfirm	= new PageFriendRequestConfirm(this, rootPageFriendRequestConfirm) );

		// メールボックス
		pages.AddPage( pageMailDeleteConfirm	= new PageMailDeleteConfirm(this, rootPageMailDeleteConfirm) );
		pages.AddPage( pageAcceptDeleteConfirm	= new PageAcceptDeleteConfirm(this, rootPageAcceptDeleteConfirm) );
		pages.AddPage( pageRequestDeleteConfirm	= new PageRequestDeleteConfirm(this, rootPageRequestDeleteConfirm) );

		cm.SceneFadeOut( () =>
		{
			TransitPage(CheckStartTransitMode(TransitMode.Friend_Top, ed.transitParam));

			isReady = true;
		});
	}

	// ********************************************************************************************************************
	void OnEnable()
	{
		if( SceneManager.isInitializeCommon )
		{
			cm.SceneFadeOut( () =>
			{
				TransitPage(CheckStartTransitMode(TransitMode.Friend_Top, ed.transitParam));

				isReady = true;
			});
		}
	}

	// ********************************************************************************************************************
	// フレンド詳細画面呼び出し
	public void OpenFriendDetail(FriendData _friendData, PageFriendDetail.From _from)
	{
		pageFriendDetail.Open(_friendData, _from);
	}

	// ********************************************************************************************************************
	public void OpenReloadFriendList(TransitMode _nextTransit)
	{
		pageFriendReload.PageReload(_nextTransit);
	}

	// ********************************************************************************************************************
	public void OpenReloadRoom()
	{
		if (SingleObject<MultiplayManager>.instance.CurrentPlayerState == MultiplayPlayer.ActionStateCode.InRoom)
		{
			ConnectFriendMultiGuest();
		}
		else
		{
			um.isInitializedPageFriendMulti = false;
			pageFriendReload.PageReload(TransitMode.Friend_MultiTop);
		}
	}

	// ********************************************************************************************************************
	public void OpenRoomIDSetting()
	{
		cm.pageManager.OpenRoomIDSetting(ConnectFriendMultiGuest);
	}

	// ********************************************************************************************************************
	void ConnectFriendMultiGuest()
	{
		SingleObject<MultiplayManager>.instance.ConnectStop();

		if (um.ConnectMultiGuest(ed.userInfo.searchRoomId))
		{
			um.isInitializedPageFriendMulti = false;
			pageFriendReload.PageReload(TransitMode.Friend_MultiTop);
		}
	}

	// ********************************************************************************************************************
	// 【サーチボタン押下】
	public void OnClickSerchStartButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// 未入力状態
		if( dataSearchFriend.uiInputFriendId.value == null || dataSearchFriend.uiInputFriendId.value.Equals(string.Empty) )
		{
			cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NothingSearchFriend, ( closeDialog ) =>
			{
				closeDialog();
				return;
			});
		}
		else
		{
			if( ulong.TryParse(ReplaceComma(dataSearchFriend.uiInputFriendId.value), out ed.searchId) )
			{
				if( ed.searchId == ed.getPublicId )
				{
					cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.SearchMySelf, ( closeDialog ) =>
					{
						closeDialog();
						return;
					});
				}
				else
				{
					nm.Search(ed.searchId, (Net.CommonData res) =>
					{
						switch ((StatusCode)res.status_code)
						{
							case StatusCode.OK:
								
								ed.selectPlayerId = ed.searchFriend.player_id;

								// フレンド登録済み
								if( ed.IsExsistFriendData(ed.searchFriend.player_id) == true )
								{
									ed.selectPlayerId = ed.searchFriend.player_id;
									OpenFriendDetail( ed.GetFriendData(ed.searchFriend.player_id), PageFriendDetail.From.FriendList );
									CommonTips.TipsStringType = 0;
								}
								else if( ed.IsExsistAcceptFriendData(ed.searchFriend.player_id) == true )
								{
									OpenFriendDetail( ed.GetAcceptFriendData(ed.searchFriend.player_id), PageFriendDetail.From.AcceptList );
									CommonTips.TipsStringType = 1;
								}
								else if( ed.IsExsistRequestFriendData(ed.searchFriend.player_id) == true )
								{
									OpenFriendDetail( ed.GetRequestFriendData(ed.searchFriend.player_id), PageFriendDetail.From.RequestList );
									CommonTips.TipsStringType = 3;
								}
								else
								{
									OpenFriendDetail( ed.searchFriend, PageFriendDetail.From.SerchId );
									CommonTips.TipsStringType = 4;
								}

							break;

							case StatusCode.NoDataPlayerId:
								cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NothingSearchFriend, ( closeDialog ) =>
								{
									closeDialog();
									return;
								});
							break;
							
							default:
								cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
								{
									dialogYes();
									SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
								});
							break;
						}
					});
				}
			}
			else
			{
				#if UNITY_EDITOR
				UnityEngine.Debug.LogError("【SEARCHID_ERROR】検索用IDの値が不正です : " + dataSearchFriend.uiInputFriendId.value);
				#endif
			}
		}
	}

	// ********************************************************************************************************************
	// 【ID複写ボタン】
	public void OnClickIdCopyButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		try
		{
			ClipboardHelper.SetClipBoard(ed.getPublicId.ToString());

			//ダイアログ表示
			cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.IdCopySuccess, ( closeDialog ) =>
			{
				closeDialog();
				return;
			});
		}
		catch
        {
        	cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.IdCopyError, ( closeDialog ) =>
        	{
        		closeDialog();
        		return;
        	});
        }
	}

	// ********************************************************************************************************************
	// 【サーチ用文字入力時コールバック】
	// 3桁ごとに「,」を入れる
	public void OnChangeSerchIdText()
	{
		// 文字列の保存
		string str = dataSearchFriend.uiInputFriendId.value;

		int length = str.Length;

		// 未入力か文字最大数に達している場合はここで終了
		if( length <= 0 || length >= dataSearchFriend.uiInputFriendId.characterLimit)
		{
			return;
		}

		// 末尾文字の切り出し
		string key = dataSearchFriend.uiInputFriendId.value.Substring( length - 1, 1);
		int value;

		// 入力した文字が数値以外なら入力しなしなかったことにする
		if( int.TryParse(key, out value) == false )
		{
			// 入力した値を再入力する（入力しなかったことにする）
			if(length > 1)
			{
				dataSearchFriend.uiInputFriendId.value = str.Substring( 0, length - 1 );
			}
			else
			{
				dataSearchFriend.uiInputFriendId.value = string.Empty;
			}
			return;
		}

		// カンマ除去
		str = ReplaceComma(str);

		// カンマ置換した文字列
		string conversionStr = string.Empty;

		// 3桁ずつループ
		while( true )
		{
			// 入力した文字が4桁以上
			if( str.Length >= 4 )
			{
				// カンマ文字列の生成
				string subStr = str.Substring(0, 3);
				conversionStr += subStr + ",";

				// 置換した分、文字列を短くする
				str = str.Substring(3);
			}
			else
			{
				// ループ終了
				conversionStr += str;
				break;
			}
		}

		// 新たにカンマ区切りしたテキストを再入力する
		dataSearchFriend.uiInputFriendId.value = conversionStr;
	}

	// ********************************************************************************************************************
	// 【文字列処理】カンマ除去
	string ReplaceComma(string str)
	{
		return str.Replace(",", string.Empty);
	}

	// ********************************************************************************************************************
	// 【依頼を送るボタン押下】
	public void OnClickFriendRequest()
	{
		CommonTips.TipsStringType = 2;

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		nm.Request(ed.searchFriend.player_id, (Net.CommonData res) =>
    	{
    		switch ((StatusCode)res.status_code)
    		{
			    case StatusCode.OK:
			    	ed.friendListType = ExternalData.FriendListType.Request;
			    	TransitPage(TransitMode.Friend_Top);
					sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
			    break;

			    case StatusCode.FullMyFriendList:
			    	cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FullMyFriendList, ( closeDialog ) =>
    				{
						closeDialog();
    					return;
    				});
			    break;
			    
			    case StatusCode.FullMyFriendRequestList:
			    	cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FullMyFriendRequestList, ( closeDialog ) =>
    				{
						closeDialog();
    					return;
    				});
			    break;

			    case StatusCode.FullPartnerFriendAcceptList:
			    	cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FullPartnerFriendRequestList, ( closeDialog ) =>
    				{
						closeDialog();
    					return;
    				});
			    break;

			    case StatusCode.FullPartnerFriendList:
			    	cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FullPartnerFriendList, ( closeDialog ) =>
    				{
						closeDialog();
    					return;
    				});
			    break;

			    case StatusCode.AlreadyFriendRequest:
			    	cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FriendWasAlreadyRequested, ( closeDialog ) =>
    				{
						closeDialog();
    					return;
    				});
			    break;

			    default:
			    	cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
					{
						dialogYes();
						SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
					});
			    break;
    		}
    	});
	}

	// ********************************************************************************************************************
	// 【依頼取り消しボタン押下】
	public void OnClickFriendRequestCancel()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// リクエストリスト生成
		List<ulong> list = new List<ulong>();
		list.Add(ed.selectPlayerId);

		nm.Cancel(1, list.ToArray(), (Net.CommonData res) =>
		{
			switch ((StatusCode)res.status_code)
			{
				case StatusCode.OK:
					ed.friendListType = ExternalData.FriendListType.Request;
					TransitPage(TransitMode.Friend_Top);
					sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
				break;
				
				default:
					cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
					{
						dialogYes();
						SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
					});
				break;
			}
		});
	}

	// ********************************************************************************************************************
	// 【削除ボタン押下処理】
	public void OnClickFriendDelete()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		string title = ed.GetLanguageData( "system_123" );
		string message = ed.GetLanguageData( "system_59" );
		FriendData friend = ed.GetFriendData(ed.selectPlayerId);
		cm.OpenCommonFriendDialog(friend, title, message, ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"),
								  (friendDialogClose) =>
								  {
									  if (friendDialogClose != null)
									  {
										  friendDialogClose();
									  }

									  nm.FriendDelete(ed.selectPlayerId, (Net.CommonData res) =>
									                  {
									    				StatusCode statusCode = (StatusCode)res.status_code;
									    				if (statusCode != StatusCode.OK)
									    				{
									    					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) =>
									    					                                                       {
									    					                                                       	dialogYes();
									    					                                                       	SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
									    					                                                       });
									    				}
									    				else
									    				{
									    					TransitPage(TransitMode.Friend_Top);
									    					sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top);
									    				}
									                  });
								  },
								  (friendDialogClose) =>
								  {
									  if (friendDialogClose != null)
									  {
										  friendDialogClose();
									  }
									  TransitPage(TransitMode.Friend_Detail);
								  });
	}

	// ********************************************************************************************************************
	// 【お気に入りボタン押下処理】
	public void OnClickFriendFavorite()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		FriendData friend = ed.GetFriendData(ed.selectPlayerId);
		ushort favoroteFlag = friend.favorite_flag == 0 ? (ushort)1 : (ushort)2;

		nm.FriendFavorite(favoroteFlag, ed.selectPlayerId, (res) => {
			if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				friend.favorite_flag = friend.favorite_flag == 0 ? (byte)1 : (byte)0;
				ed.SetFriendData(friend);
				pageFriendDetail.ResetFavorite();
			}
		});
	}

	// ********************************************************************************************************************
	// 【フレンド依頼全キャンセルのボタン】
	public void OnClickAllRequestCancelButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		OpenRequestDeleteConfirmWindow();
	}

	// ********************************************************************************************************************
	// 【フレンド受信全キャンセルのボタン】
	public void OnClickAllAcceptCancelButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		OpenAcceptDeleteConfirmWindow();
	}

	// ********************************************************************************************************************
	// 【メール全削除のボタン】
	public void OnClickAllMailDeleteButton()
	{	
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		OpenMailDeleteConfirmWindow();
	}

	// ********************************************************************************************************************
	// 【フレンド押下ダイアログ】開く
	public void OpenFriendConfirmWindow(FriendListItem _friendListItem, bool _isOK)
	{
		pageFriendConfirm.Open(_friendListItem, _isOK);
	}

	// ********************************************************************************************************************
	// 【フレンド受注押下ダイアログ】開く
	public void OpenFriendAcceptConfirmWindow(FriendListItem _friendListItem, bool _isOK)
	{
		pageFriendAcceptConfirm.Open(_friendListItem, _isOK);
	}

	// ********************************************************************************************************************
	// 【要請押下ダイアログ】OK
	public void OnClickRequestConfirmOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		ed.friendListType = ExternalData.FriendListType.Request;
		TransitPage(TransitMode.Friend_Top);
	}

	// ********************************************************************************************************************
	// 【要請取り消しダイアログ】OK
	public void OnClickRequestCancelOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		ed.friendListType = ExternalData.FriendListType.Request;
		TransitPage(TransitMode.Friend_Top);
	}

	// ********************************************************************************************************************
	// 【お気に入り追加ダイアログ】OK
	public void OnClickFriendFavoriteOnOK()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		ed.friendListType = ExternalData.FriendListType.List;
		TransitPage(TransitMode.Friend_Top);
	}

	// ********************************************************************************************************************
	// 【お気に入り解除ダイアログ】OK
	public void OnClickFriendFavoriteOnOff()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		ed.friendListType = ExternalData.FriendListType.List;
		TransitPage(TransitMode.Friend_Top);
	}
	// ********************************************************************************************************************
	// 【フレンド承認ダイアログ】OK
	public void OnClickAcceptOK()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		ed.friendListType = ExternalData.FriendListType.Accept;
		TransitPage(TransitMode.Friend_Menu_Top);
	}

	// ********************************************************************************************************************
	// 【フレンド承認ダイアログ】キャンセル
	public void OnClickAcceptCancel()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		ed.friendListType = ExternalData.FriendListType.Accept;
		TransitPage(TransitMode.Friend_Menu_Top);
	}

	// ********************************************************************************************************************
	// 【フレンド登録禁止ボタン】
	public void OnClickFriendAcceptCancel()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);

		FriendData friend = dataPageFriendDetail.friendDetailData;
		List<ulong> ids = new List<ulong>();
		ids.Add(friend.player_id);
		cm.OpenCommonFriendDialog(friend, ed.GetLanguageData("system_455"), ed.GetLanguageData("system_499"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"),
		                          (closeDialogYes) =>
		                          {
		                          	if (closeDialogYes != null)
		                          	{
		                          		closeDialogYes();
		                          	}

		                          	ed.nm.Deny(ids.ToArray(), (Net.CommonData res) =>
		                          	                          {
			                                    					StatusCode statusCode = (StatusCode)res.status_code;
			                                    					if (statusCode != StatusCode.OK)
			                                    					{
			                                    						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict,
			                                    						                     (dialogYes) =>
			                                    						                     {
			                                    						                     	dialogYes();
			                                    						                     	SingleObject<SceneManager>.instance.
			                                    						                     		LoadScene(
			                                    						                     			SceneList.SceneBoot,
			                                    						                     			TransitMode.Boot_Top);
			                                    						                     });
			                                    					}
			                                    					else
			                                    					{
				                                    					// AcceptForceCancel が Oｋ　だった时の 動き
				                                    					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAcceptCancel,
				                                    					                     (closeDialogOK) =>
				                                    					                     {
				                                    					                     	closeDialogOK();
				                                    					                     	ed.friendListType = ExternalData.FriendListType.Accept;
				                                    					                     	sm.GetNowSceneCache().TransitPage(TransitMode.Friend_Top);
				                                    					                     }, friend.player_name);
			                                    					}
		                                                          });
		                          },
		                          (closeDialogNo) =>
		                          {
		                          	if (closeDialogNo != null)
		                          	{
		                          		closeDialogNo();
		                          	}
		                          });
	}

	// ********************************************************************************************************************
	// 【フレンド登録ボタン】
	public void OnClickFriendAcceptOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		FriendData friend = dataPageFriendDetail.friendDetailData;
		cm.OpenCommonFriendDialog(friend, ed.GetLanguageData("system_449"), ed.GetLanguageData("system_450"), 
								  ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), 
		                          (friendDialogClose) =>
		                          {
		                          	if (friendDialogClose != null)
		                          	{
		                          		friendDialogClose();
		                          	}
		                          	ed.nm.Accept(friend.player_id, (Net.CommonData res) =>
		                          	{
			                            switch ((StatusCode)res.status_code)
			                            {
			                            	case StatusCode.OK:
			                            	{
			                            		cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAcceptOk, (closeDialogOK) =>
			                            		                                                                     {
			                            		                                                                     	closeDialogOK();
			                            		                                                                     	ed.friendListType = ExternalData.FriendListType.Accept;
																														sm.GetNowSceneCache().TransitPage(TransitMode.Friend_Top);
			                            		                                                                     }, friend.player_name);
			                            	}
			                            	break;
			                            
			                            	case StatusCode.FullMyFriendList:
			                            		cm.OpenCommonDialog(CommonManager.CommonDialogType.FullMyFriendListPurchase, (closeDialogYes) =>
			                            		{
			                            			closeDialogYes();
			                            			sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_JewellPurchase);
			                            		},
			                            		(closeDialogNo) =>
			                            		{
			                            			closeDialogNo();
													ed.friendListType = ExternalData.FriendListType.Accept;
													sm.GetNowSceneCache().TransitPage(TransitMode.Friend_Top);
			                            		});
			                            	break;
			                            
			                            	case StatusCode.FullPartnerFriendList:
			                            		cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FullPartnerFriendList, ( closeDialog ) =>
			                            		{
													closeDialog();
			                            			return;
			                            		});
			                            	break;

			                            	default:
			                            		cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
			                            		{
			                            			dialogYes();
			                            			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
			                            		});
			                            	break;
			                            }
		                          	});
		                          },
		                          (closeDialogNo) =>
		                          {
		                          	if (closeDialogNo != null)
		                          	{
		                          		closeDialogNo();
		                          	}
		                          });
	}

	// ********************************************************************************************************************
	// 【フレンド依頼押下ダイアログ】開く
	public void OpenFriendRequestConfirmWindow(FriendListItem _friendListItem, bool _isOK)
	{
		pageFriendRequestConfirm.Open(_friendListItem, _isOK);
	}

	// ********************************************************************************************************************
	// 【メール削除】開く
	public void OpenMailDeleteConfirmWindow()
	{
		pageMailDeleteConfirm.Open(TransitMode.MailBox_Top);
	}

	// ********************************************************************************************************************
	// 【全依頼取り消し】開く
	public void OpenRequestDeleteConfirmWindow()
	{
		pageRequestDeleteConfirm.Open(TransitMode.Friend_Top_Request);
	}

	// ********************************************************************************************************************
	// 【全フレンド登録禁止】開く
	public void OpenAcceptDeleteConfirmWindow()
	{
		pageAcceptDeleteConfirm.Open(TransitMode.Friend_Top_Accept);
	}

	// ********************************************************************************************************************
	// 【リロードリストページを開く】
	public void ReloadFriendList(TransitMode _nextMode)
	{
		pageFriendReload.PageReload(_nextMode);
	}

	// ********************************************************************************************************************
	// 【全フレンド承認キャンセル】
	[Serializable]
	public class PageAcceptDeleteConfirm : PageBase
	{
		TransitMode beforeTransitMode;

		public PageAcceptDeleteConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update();

			if( isOnChanged && isOn )
			{
				List<ulong> inviteFriendIdList = mpb.ed.getAcceptFriendIdList;
				if(inviteFriendIdList.Count < 1)
				{
					//合致なし：不正ダイアログを開く
					cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.GameDataUpdate, ( closeDialogOK ) =>
					{
						mpb.sm.LoadScene( SceneList.SceneBoot, TransitMode.Boot_Top);
						closeDialogOK();
						return;
					});
				}
				else
				{
					//フレンド登録禁止：Yesダイアログを開く
					cm.OpenCommonDialog( CommonManager.CommonDialogType.AcceptAllRemoveConfirm, ( closeDialogYes ) =>
					{
						mpb.nm.Deny(inviteFriendIdList.ToArray(), (Net.CommonData res) =>
						{
							switch ((StatusCode)res.status_code)
							{
								case StatusCode.OK:
									mpb.ed.friendListType = ExternalData.FriendListType.Accept;
									mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Accept);
								break;
								
								default:
									cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
									{
										dialogYes();
										SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
									});
								break;
							}
						});
					}, ( closeDialogNo ) =>
					{
						// フレンド登録禁止：Noダイアログを閉じる
						closeDialogNo();
						fpm.ReloadFriendList(beforeTransitMode);
						return;
					});
				}
			}
		}
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Friend_AcceptDeleteConfirm);
		}

		public void Open(TransitMode _beforeTransitMode)
		{
			beforeTransitMode = _beforeTransitMode;
			mpb.sm.TransitTo(TransitMode.Friend_AcceptDeleteConfirm);
		}
	}

	// ********************************************************************************************************************
	// 【フレンド承認・登録禁止確認】
	[Serializable]
	public class PageFriendAcceptConfirm : PageBase
	{
		private bool isOK;
		private FriendListItem friendListItem;

		public PageFriendAcceptConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update();

			if( isOnChanged && isOn )
			{
				FriendData friend = friendListItem.friendData;
				if (isOK)
				{

					cm.OpenCommonFriendDialog(friend, mpb.ed.GetLanguageData("system_449"), mpb.ed.GetLanguageData("system_450"), mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"), 
						(friendDialogClose) =>
						{
							if (friendDialogClose != null)
							{
								friendDialogClose();
							}
							
							
							mpb.ed.nm.Accept(friend.player_id, (Net.CommonData res) =>
							{
								switch ((StatusCode)res.status_code)
								{
									case StatusCode.OK:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAcceptOk, (closeDialogOK) =>
										{
											closeDialogOK();
											mpb.ed.friendListType = ExternalData.FriendListType.Accept;
											mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Accept);
											
										}, friend.player_name);
										break;
			                            
									case StatusCode.FullMyFriendList:
										cm.OpenCommonDialog(CommonManager.CommonDialogType.FullMyFriendListPurchase, (closeDialogYes) =>
										{
											closeDialogYes();
											mpb.sm.LoadScene( SceneList.SceneShop, TransitMode.Shop_FriendListExtend );
										},
										(closeDialogNo) =>
										{
											closeDialogNo();
											mpb.ed.friendListType = ExternalData.FriendListType.Accept;
											mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Accept);
										});
										break;
			                            
									case StatusCode.FullPartnerFriendList:
										cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FullPartnerFriendList, ( closeDialog ) =>
										{
											SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_Accept);
											closeDialog();
											return;
										});
										break;

									default:
										cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
										{
											dialogYes();
											SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
										});
										break;
			                            
								}

							});

						},
						(closeDialogNo) =>
						{
							if (closeDialogNo != null)
							{
								closeDialogNo();
							}

							fpm.ReloadFriendList(TransitMode.Friend_Top_Accept);
						});
				}
				else
				{
					List<ulong> ids = new List<ulong>();
					ids.Add(friend.player_id);
					
					cm.OpenCommonFriendDialog(friend, mpb.ed.GetLanguageData("system_455"), mpb.ed.GetLanguageData("system_499"), mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"),
						(closeDialogYes) =>
						{
							if (closeDialogYes != null)
							{
								closeDialogYes();
							}
							
							mpb.ed.nm.Deny(ids.ToArray(), (Net.CommonData res) =>
							{
								switch ((StatusCode)res.status_code)
								{
									case StatusCode.OK:
										cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FriendAcceptCancel, (closeDialogOK) =>
										{
											closeDialogOK();
											mpb.ed.friendListType = ExternalData.FriendListType.Accept;
											mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Accept);
										}, friend.player_name);
										break;
									
									default:
										cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
										{
											dialogYes();
											SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
										});
										break;
								}
							});
						},
						(closeDialogNo) =>
						{
							if (closeDialogNo != null)
							{
								closeDialogNo();
							}
							fpm.ReloadFriendList(TransitMode.Friend_Top_Accept);
						});
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Friend_AcceptConfirm);
		}

		public void Open(FriendListItem _friendListItem, bool _isOK)
		{
			isOK = _isOK;
			friendListItem = _friendListItem;
			mpb.sm.TransitTo(TransitMode.Friend_AcceptConfirm);
		}
	}

	// ********************************************************************************************************************
	// 【フレンド押下ダイアログ】
	[Serializable]
	public class PageFriendConfirm : PageBase
	{
		private bool isOK;

		public PageFriendConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Friend_FriendConfirm);
		}

		public void Open(FriendListItem _friendListItem, bool _isOK)
		{
			isOK = _isOK;
			mpb.sm.TransitTo(TransitMode.Friend_FriendConfirm);
		}
	}

	// ********************************************************************************************************************
	// 【フレンド詳細データ】パラメータ格納用
	[Serializable]
	public class DataPageFriendDetail
	{
		public UILabel				UserNameLabel;
		public UILabel				UserRankLabel;
		public UILabel				UserIdLabel;
		public UILabel				UserLastPlayTimeLabel;
		public UISprite				UserFavoriteSprite;

		public FriendData			friendDetailData;
		public FriendUnitDetail		friendUnitDetail;

		public GameObject			RequestButton;			// フレンド依頼ボタン
		public GameObject			RemoveButton;			// フレンド削除ボタン
		public CommonButtonSetting	CbsRemoveButton;		// フレンド削除ボタン
		public GameObject			RequestCancelButton;	// フレンド依頼取り消しボタン
		public GameObject			ReceiveCancelButton;	// フレンド受信削除ボタン
		public GameObject			ReceiveOkButton;		// フレンド受信登録ボタン
	}	// 【フレンド詳細データ】パラメータ格納用

	// ********************************************************************************************************************
	// 【フレンド詳細】ページ遷移
	[Serializable]
	public class PageFriendDetail : PageBase
	{
		public enum From
		{
			FriendList,
			SerchId,
			AcceptList,
			RequestList,
		}	// 【包】フレンド詳細

		private From from;

		public PageFriendDetail(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		private DataPageFriendDetail _dataPageFriendDetail
		{
			get
			{
				return fpm.dataPageFriendDetail;
			}
		}

		public override void Start()
		{
			base.Start();

			if( _dataPageFriendDetail.friendDetailData != null )
			{
				_dataPageFriendDetail.UserNameLabel.text			= _dataPageFriendDetail.friendDetailData.player_name;
				_dataPageFriendDetail.UserRankLabel.text			= _dataPageFriendDetail.friendDetailData.player_rank.ToString();
				_dataPageFriendDetail.UserIdLabel.text				= _dataPageFriendDetail.friendDetailData.public_id.ToString();
				_dataPageFriendDetail.UserLastPlayTimeLabel.text	= mpb.ed.GetLastTimeText(_dataPageFriendDetail.friendDetailData.last_access_date);
				DisableAllButton();
				ChangePageFriendDetailMode();

				_dataPageFriendDetail.friendUnitDetail.Initialize(_dataPageFriendDetail.friendDetailData);
			}
			else
			{
				#if UNITY_EDITOR
				Debug.LogError("フレンドデータが渡されていません ");
				#endif
			}
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (TransitMode.Friend_Detail == transitMode);
		}

		public void Open(FriendData friendData, PageFriendDetail.From _from)
		{
			_dataPageFriendDetail.friendDetailData = friendData;
			from = _from;
			mpb.sm.TransitTo(TransitMode.Friend_Detail);
		}

		public void ResetFavorite()
		{
			FriendData friendData = mpb.ed.GetFriendData(mpb.ed.selectPlayerId);
			if( friendData.favorite_flag == 0 )
			{
				_dataPageFriendDetail.UserFavoriteSprite.spriteName = "favo_friend_icon_off";
			}
			else
			{
				_dataPageFriendDetail.UserFavoriteSprite.spriteName = "favo_friend_icon_on";
			}
			_dataPageFriendDetail.CbsRemoveButton.ChangeGrayOutMode(friendData.favorite_flag != 0);
		}

		// ********************************************************************************************************************
		// 全てのボタンを消す
		private void DisableAllButton()
		{
			_dataPageFriendDetail.RequestButton.SetActive(false);
			_dataPageFriendDetail.RemoveButton.SetActive(false);
			_dataPageFriendDetail.RequestCancelButton.SetActive(false);
			_dataPageFriendDetail.ReceiveCancelButton.SetActive(false);
			_dataPageFriendDetail.ReceiveOkButton.SetActive(false);
			_dataPageFriendDetail.UserFavoriteSprite.enabled = false;
		}

		// ********************************************************************************************************************
		// フレンド詳細画面の表示切替
		private void ChangePageFriendDetailMode()
		{
			ResetFavorite();

			switch(from)
			{
				case PageFriendDetail.From.FriendList:
					_dataPageFriendDetail.RemoveButton.SetActive(true);
					_dataPageFriendDetail.UserFavoriteSprite.enabled = true;
				break;
				
				case PageFriendDetail.From.SerchId:
					if(_dataPageFriendDetail.friendDetailData.friend_status == 1)
					{
						_dataPageFriendDetail.RemoveButton.SetActive(true);
					}
					else if(_dataPageFriendDetail.friendDetailData.friend_status == 2)
					{
						_dataPageFriendDetail.RequestCancelButton.SetActive(true);
					}
					else
					{
						_dataPageFriendDetail.RequestButton.SetActive(true);
					}
				break;
				
				case PageFriendDetail.From.AcceptList:
					_dataPageFriendDetail.ReceiveCancelButton.SetActive(true);
					_dataPageFriendDetail.ReceiveOkButton.SetActive(true);
				break;
				
				case PageFriendDetail.From.RequestList:
					_dataPageFriendDetail.RequestCancelButton.SetActive(true);
				break;
			}
		}
	} // 【フレンド詳細】ページ遷移

	// ********************************************************************************************************************
	// 【ルーム選択】データ
	[Serializable]
	public class DataPageFriendMultiTop
	{
		public InfiniteScrollMultiRoomList roomList;
		public UILabel						roomIdLabel;
	}	// 【ルーム選択】データ

	// ********************************************************************************************************************
	// 【ルーム選択】ページ遷移
	[Serializable]
	public class PageFriendMultiTop : PageBase
	{
		bool isInitList;
		bool toExitPage;

		public PageFriendMultiTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		private DataPageFriendMultiTop pageFriendMultiTop
		{
			get
			{
				return fpm.dataPageFriendMultiTop;
			}
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
			pageFriendMultiTop.roomList.SetActiveScrollBar(false);
		}

		public override void Update()
		{
			base.Update();

			if( isOnChanged && isOn && !fpm.um.isInitializedPageFriendMulti )
			{
				SingleObject<MultiplayManager>.instance.isFailed = false;
				fpm.um.isInitializedPageFriendMulti = true;
				isInitList = false;
				toExitPage = false;

				pageFriendMultiTop.roomList.Initialize(null);

				string roomId = fpm.ed.userInfo.searchRoomId;
				pageFriendMultiTop.roomIdLabel.text = (!string.IsNullOrEmpty(roomId)) ? roomId: "-";

				string lobbyId = (SingleObject<MultiplayManager>.instance.LobbyId.IndexOf("_") == 0) ? string.Empty : SingleObject<MultiplayManager>.instance.LobbyId;
				if (lobbyId != roomId)
				{
					fpm.ConnectFriendMultiGuest();
				}
			}

			if (!toExitPage && fpm.um.isInitializedPageFriendMulti)
			{
				UpdateMulti();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Friend_MultiTop);
		}

		public void UpdateMulti()
		{
			if (fpm.ed.transitParam.to == (uint)TransitMode.Single_FriendInfo ||
			    fpm.ed.transitParam.to == (uint)TransitMode.Multi_FriendInfo)
			{
				if (!mpb.um.CheckConnectMulti())
				{
					toExitPage = true;
					return;
				}

				if (SingleObject<MultiplayManager>.instance.isFailed)
				{
					return;
				}

				if (SingleObject<MultiplayManager>.instance.CurrentPlayerState == MultiplayPlayer.ActionStateCode.InLobby)
				{
					if (isInitList)
					{
						var lastLeaveCause = SingleObject<MultiplayManager>.instance.GetAndResetLeaveCause();
						switch (lastLeaveCause)
						{
							case MultiplayClient.LeaveCause.Deleted:
							case MultiplayClient.LeaveCause.WrongPass:
							case MultiplayClient.LeaveCause.Full:
							case MultiplayClient.LeaveCause.NotExist:
								mpb.um.FailedJoinRoom(lastLeaveCause, SetScrollRoomList);
								break;
						}
					}
					else
					{
						SetScrollRoomList();
					}

					return;
				}
				else
				{
					mpb.um.TryTransitToGuestStandby();
				}
			}
		}

		private void SetScrollRoomList()
		{
			var list = GetRoomList();
			if (list != null)
			{
				isInitList = true;
				pageFriendMultiTop.roomList.Initialize(list);
				pageFriendMultiTop.roomList.SetActiveScrollBar(true);
				pageFriendMultiTop.roomList.ResetScrollPosition();
			}
		}

		private Dictionary<string, FriendData> GetRoomList()
		{
			if (!mpb.um.CheckRoomList())
			{
				if (SingleObject<MultiplayManager>.instance.isFailed)
				{
					pageFriendMultiTop.roomList.Initialize(new Dictionary<string, FriendData>());
				}
				return null;
			}

			var dictionary = new Dictionary<string, FriendData>();
			int count = 0;
			Dictionary<string, ExitGames.Client.Photon.LoadBalancing.RoomInfo> list = SingleObject<MultiplayManager>.instance.Client.RoomInfoList;
			
			foreach (ExitGames.Client.Photon.LoadBalancing.RoomInfo val in list.Values)
			{
				var roomInfoData = MultiplayManager.GetRoomInfoData(val);
				if (roomInfoData != null && roomInfoData.playerCount < roomInfoData.maxPlayers)
				{
					var data = new FriendData();
					data.SetParamForRoom(roomInfoData.chara_id, roomInfoData.chara_level, roomInfoData.player_id, roomInfoData.player_rank, roomInfoData.player_name, roomInfoData.comment, roomInfoData.password, roomInfoData.stageId, roomInfoData.stageType, roomInfoData.missionId, roomInfoData.maxPlayers, roomInfoData.playerCount);
					dictionary[roomInfoData.player_id.ToString()] = data;

					if (++count >= GameConfig.MULTI_ROOM_LIST_MAX)
					{
						break;
					}
				}
			}

			return dictionary;
		}

		private void GetLimit(uint value, uint range, out uint min, out uint max)
		{
			min = (value > range) ? (value - range) : 1;
			max = (uint.MaxValue - value < range) ? (value + range) : uint.MaxValue;
		}
	} // 【ルーム選択】ページ遷移

	// ********************************************************************************************************************
	// 【リロードリスト】ページ遷移
	[Serializable]
	public class PageFriendReload : PageBase
	{
		public PageFriendReload(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		private DataPageFriendTop pageFriendTop
		{
			get
			{
				return fpm.dataPageFriendTop;
			}
		}

		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update();

			if( isOnChanged && isOn )
			{
				pageFriendTop.friendList.ResetListItems(true);
				mpb.sm.TransitTo(mpb.ed.reloadTransitNextPage);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (TransitMode.Friend_Reload == transitMode);
		}

		public void PageReload(TransitMode _nextMode)
		{
			mpb.ed.reloadTransitNextPage = _nextMode;
			mpb.sm.TransitTo(TransitMode.Friend_Reload);
		}		
	}	// 【リロードリスト】ページ遷移

	// ********************************************************************************************************************
	// 【フレンド依頼押下】ページ遷移
	[Serializable]
	public class PageFriendRequestConfirm : PageBase
	{
		private bool isOK;
		private FriendListItem friendListItem;

		public PageFriendRequestConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update();

			if( isOnChanged && isOn )
			{
				FriendData friend = friendListItem.friendData;
				string time = string.Format(mpb.ed.GetLanguageData("system_458"), friend.player_name);
				FriendListItem.ResultFriendRequest result = friendListItem.resultFriendRequest;
				if (isOK)
				{
					cm.OpenCommonFriendDialog(friend, mpb.ed.GetLanguageData("system_134"), time, mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"), 
						(friendDialogClose) =>
						{
							List<ulong> list = new List<ulong>();
							list.Add(friend.player_id);

							if (friendDialogClose != null)
							{
								friendDialogClose();
							}
							mpb.ed.nm.Request(friend.player_id, (Net.CommonData res) =>
							{
								switch ((StatusCode)res.status_code)
								{
									case StatusCode.OK:
										result.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply, (closeDialog) =>
										{
											closeDialog();
											mpb.ed.friendListType = ExternalData.FriendListType.Request;

											if (mpb.ed.transitParam.scene == SceneList.SceneFriend.ToString())
											{
												mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
											}
										}, friend.player_name);

										break;
			                            
									case StatusCode.AlreadyFriendRequest:
										result.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
										cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FriendAlreadyRequest, ( closeDialog ) =>
										{
											closeDialog();
											mpb.ed.friendListType = ExternalData.FriendListType.Request;
											mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
										}, string.Empty);
										break;
			                            
									case StatusCode.AlreadyFriend:
										result.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
										cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FriendAlready, ( closeDialog ) =>
										{
											closeDialog();
											mpb.ed.friendListType = ExternalData.FriendListType.Request;
											mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
										}, string.Empty);
										break;
			                            
									default:
										cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
										{
											dialogYes();
											SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
										});
										break;
			                            
								}
							});
						},
						(friendDialogClose) =>
						{
							if (friendDialogClose != null)
							{
								friendDialogClose();
							}
							fpm.ReloadFriendList(TransitMode.Friend_Top_Request);
						});
				}
				else
				{
					cm.OpenCommonFriendDialog(friend, mpb.ed.GetLanguageData("ui_friend_0014"), mpb.ed.GetLanguageData("system_56"), mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"),
						(friendDialogClose) =>
						{
							List<ulong> list = new List<ulong>();
							list.Add(friend.player_id);

							if (friendDialogClose != null)
							{
								friendDialogClose();
							}

							mpb.ed.nm.Cancel(1, list.ToArray(), (Net.CommonData res) =>
							{
								switch ((StatusCode)res.status_code)
								{
									case StatusCode.OK:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestCancel, (closeDialog) =>
										{
											closeDialog();
											mpb.ed.friendListType = ExternalData.FriendListType.Request;
											mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
										});
										break;

									case StatusCode.AlreadyFriend:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Friend_Irreversible, (closeDialog) =>
										{
											closeDialog();
											mpb.ed.friendListType = ExternalData.FriendListType.Request;
											mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
										});
										break;

									default:
										cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
										{
											dialogYes();
											SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
										});
										break;
								}
							});
						},
						(friendDialogClose) =>
						{
							if (friendDialogClose != null)
							{
								friendDialogClose();
							}
							fpm.ReloadFriendList(TransitMode.Friend_Top_Request);
						});
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Friend_RequestConfirm);
		}

		public void Open(FriendListItem _friendListItem, bool _isOK)
		{
			isOK = _isOK;
			friendListItem = _friendListItem;
			mpb.sm.TransitTo(TransitMode.Friend_RequestConfirm);
		}
	}	// 【フレンド依頼押下】ページ遷移

	// ********************************************************************************************************************
	// 【フレンドトップ】データ
	[Serializable]
	public class DataPageFriendTop
	{
		public InfiniteScrollFriendList	friendList;
		public GameObject				SortObject;			// ソートオブジェクト
		public UILabel					SortLabel;			// ソート種別
		public CommonButtonSetting		SortButtonSetting;	// ソート方法
		public GameObject				FriendInfoObject;	// フレンド情報オブジェクト
		public UILabel					FriendInfoLabel;	// 「フレンド」文字列
		public UILabel					FriendInfoValue;	// 値部分
		public GameObject				AllRequestCancelButton;	// 全依頼取り消しボタン
		public GameObject				AllAcceptCancelButton;	// 全フレンド登録禁止ボタン
		public GameObject				AllMailDeleteButton;	// 全メール削除ボタン
	}	// 【フレンドトップ】データ

	// ********************************************************************************************************************
	// 【フレンドトップ】ページ遷移
	[Serializable]
	public class PageFriendTop : PageBase
	{
		public PageFriendTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		private DataPageFriendTop pageFriendTop
		{
			get
			{
				return fpm.dataPageFriendTop;
			}
		}

		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update();

			if( isOnChanged && isOn )
			{
				pageFriendTop.friendList.ResetListItems(true);
				DisableItem();

				// フレンド情報オブジェクトオフ
				pageFriendTop.SortObject.SetActive( false );
				pageFriendTop.FriendInfoObject.SetActive( false );
				pageFriendTop.FriendInfoLabel.text	= string.Empty;
				pageFriendTop.FriendInfoValue.text	= string.Empty;
				pageFriendTop.AllAcceptCancelButton.SetActive(false);
				pageFriendTop.AllRequestCancelButton.SetActive(false);
				pageFriendTop.AllMailDeleteButton.SetActive(false);

				ExternalData.FriendListType listType = mpb.ed.friendListType;
				UnitFilter filter = null;
				switch( listType )
				{
					case ExternalData.FriendListType.List:
						pageFriendTop.SortObject.SetActive( true );
						LoadPrevSortState(listType);
						filter = new UnitFilter();
						filter.SetAttributes(fpm.dataPageSort.state.data.filterAttrs);
						filter.SetRares(fpm.dataPageSort.state.data.filterRares);
						mpb.nm.FriendList( (Net.CommonData res) =>
						{
							switch((StatusCode)res.status_code)
							{
								case StatusCode.OK:
									// フレンド情報オブジェクトオン
									pageFriendTop.FriendInfoObject.SetActive(true);
									pageFriendTop.FriendInfoValue.text = string.Format("{0} / {1}", fpm.nm.friendListData.friend_list.Count, mpb.ed.getFriendListMax);
									pageFriendTop.FriendInfoValue.transform.localPosition = new Vector3(20, 4.5f, 0);
									
									if (fpm.nm.friendListData.friend_list.Count < 1)
									{
										//合致なし：不正ダイアログを開く
										cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FriendNoList, ( closeDialog ) =>
										{
											closeDialog();
											mpb.sm.LoadScene(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top);
										});
									}
									else
									{
										pageFriendTop.friendList.Initialize( fpm.nm.friendListData.friend_list, fpm.dataPageSort.state.data.sortType, fpm.dataPageSort.state.data.sortOrder, filter );
									}

								break;
								
								default:
									cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
									{
										dialogYes();
										SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
									});
								break;
							}
						});
					break;

					case ExternalData.FriendListType.FriendSelect:

						pageFriendTop.SortObject.SetActive( true );
						// フレンド情報オブジェクトオフ
						pageFriendTop.FriendInfoObject.SetActive(false);
						pageFriendTop.FriendInfoLabel.text = string.Empty;
						LoadPrevSortState(listType);
						filter = new UnitFilter();
						filter.SetAttributes(fpm.dataPageSort.state.data.filterAttrs);
						filter.SetRares(fpm.dataPageSort.state.data.filterRares);

						if (!mpb.ed.isNowTutorialPlay)
						{
							// サポートリストをそのまま渡します
							pageFriendTop.friendList.Initialize( fpm.nm.supportListData.support_list, fpm.dataPageSort.state.data.sortType, fpm.dataPageSort.state.data.sortOrder, filter );
						}
						else
						{
							// チュートリアル時はサクラを固定で表示する
							uint charaId = (mpb.ed.userInfo.selectMissionData.mission_id == 100001) ? 10496u : 10023u;

							Unit sakura = mpb.ed.GetUnit(charaId);
							if (sakura != null && sakura.id > 0)
							{
								FriendData friend = new FriendData();
								friend.player_name = mpb.ed.GetLanguageData(sakura.langId);
								friend.chara_id = charaId;
								Dictionary<string, FriendData> list = new Dictionary<string, FriendData>();
								list.Add(friend.player_id.ToString(), friend);
								pageFriendTop.friendList.Initialize(list, fpm.dataPageSort.state.data.sortType, fpm.dataPageSort.state.data.sortOrder, filter);
							}
						}

						if( SingleObject<CommonManager>.isInstance )
						{
							if( mpb.sm.IsUseCommonHeader() )
							{
								cm.pageManager.dataPageCommon.footer.ResetFooter();
								cm.pageManager.dataPageCommon.footer.ForceFooter();
							}
						}
					break;

					case ExternalData.FriendListType.Request:
						pageFriendTop.AllRequestCancelButton.SetActive(true);
						pageFriendTop.FriendInfoValue.transform.localPosition = new Vector3(72.7f, 4.5f, 0);
						mpb.nm.RequestList( (Net.CommonData res) =>
						{
							switch((StatusCode)res.status_code)
							{
								case StatusCode.OK:
									// フレンド情報オブジェクトオン
									pageFriendTop.FriendInfoObject.SetActive(true);
									pageFriendTop.FriendInfoLabel.text = string.Format("{0}", mpb.ed.GetLanguageData("comnon_name_489"), fpm.nm.friend_request_count, 50);
									pageFriendTop.FriendInfoValue.text = string.Format("{1} / {2}", mpb.ed.GetLanguageData("comnon_name_489"), fpm.nm.friend_request_count, 50);
									
									if (fpm.nm.friend_request_count < 1)
									{
										//合致なし：不正ダイアログを開く
										cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.RequestNoList, ( closeDialog ) =>
										{
											closeDialog();
											mpb.sm.LoadScene(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top);
										});
									}
									else
									{
										pageFriendTop.friendList.Initialize( new Dictionary<string, FriendData>(fpm.nm.requestListData.request_list), 0, 1);
									}

								break;
							}
						});
					break;

					case ExternalData.FriendListType.Accept:
						pageFriendTop.AllAcceptCancelButton.SetActive(true);
						pageFriendTop.FriendInfoValue.transform.localPosition = new Vector3(72.7f, 4.5f, 0);
						mpb.nm.AcceptList( (Net.CommonData res) =>
						{
							switch((StatusCode)res.status_code)
							{
								case StatusCode.OK:
									// フレンド情報オブジェクトオン
									pageFriendTop.FriendInfoObject.SetActive(true);
									pageFriendTop.FriendInfoLabel.text	= string.Format("{0}", mpb.ed.GetLanguageData("comnon_name_487"), fpm.nm.friend_accept_count, 50);
									pageFriendTop.FriendInfoValue.text	= string.Format("{1} / {2}", mpb.ed.GetLanguageData("comnon_name_487"), fpm.nm.friend_accept_count, 50);
									
									if (fpm.nm.friend_accept_count < 1)
									{
										//合致なし：不正ダイアログを開く
										cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.AcceptNoList, ( closeDialog ) =>
										{
											closeDialog();
											mpb.sm.LoadScene(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top);
										});
									}
									else
									{
										pageFriendTop.friendList.Initialize( new Dictionary<string, FriendData>(fpm.nm.acceptListData.accept_list), 0, 1);
									}

								break;
								
								default:
									cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
									{
										dialogYes();
										SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
									});
								break;
							}
						});
					break;

					case ExternalData.FriendListType.MailBox:
						pageFriendTop.AllMailDeleteButton.SetActive(true);
						pageFriendTop.FriendInfoValue.transform.localPosition = new Vector3(72.7f, 4.5f, 0);
						mpb.nm.MailList( (Net.CommonData res) =>
						{
							switch((StatusCode)res.status_code)
							{
								case StatusCode.OK:
									// フレンド情報オブジェクトオン
									pageFriendTop.FriendInfoObject.SetActive(true);
									pageFriendTop.FriendInfoLabel.text	= string.Format("{0}", mpb.ed.GetLanguageData("comnon_name_488"), fpm.nm.mailListData.u_mail.Count, mpb.ed.playerParamInfo.maxMailSolt);
									pageFriendTop.FriendInfoValue.text	= string.Format("{1} / {2}", mpb.ed.GetLanguageData("comnon_name_488"), fpm.nm.mailListData.u_mail.Count, mpb.ed.playerParamInfo.maxMailSolt);
									
									if (fpm.nm.mailListData.u_mail.Count < 1)
									{
										mpb.ed.userInfo.readedMails.Clear();

										//合致なし：不正ダイアログを開く
										cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FriendMailNoList, ( closeDialog ) =>
										{
											closeDialog();
											mpb.sm.LoadScene(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top);
										});
									}
									else
									{
										List<ulong> removeKeys = new List<ulong>();
										foreach (var key in mpb.ed.userInfo.readedMails)
										{
											bool exist = false;
											foreach (var mail in fpm.nm.mailListData.u_mail.Values)
											{
												if (mail.mail_no == key)
												{
													exist = true;
													break;
												}
											}

											if (!exist)
											{
												removeKeys.Add(key);
											}
										}
										foreach (var removeKey in removeKeys)
										{
											mpb.ed.userInfo.readedMails.Remove(removeKey);
										}
										pageFriendTop.friendList.Initialize( fpm.nm.mailListData.u_mail);
									}
									break;
							}
						});
						break;

					case ExternalData.FriendListType.FriendInviteMailList:
						
						pageFriendTop.SortObject.SetActive(true);
						LoadPrevSortState(listType);
						filter = new UnitFilter();
						filter.SetAttributes(fpm.dataPageSort.state.data.filterAttrs);
						filter.SetRares(fpm.dataPageSort.state.data.filterRares);
						mpb.nm.FriendList( (Net.CommonData res) =>
						{
							switch((StatusCode)res.status_code)
							{
								case StatusCode.OK:
									if (fpm.nm.friendListData.friend_list.Count < 1)
									{
										//合致なし：不正ダイアログを開く
										cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.FriendNoList, ( closeDialog ) =>
										{
											closeDialog();
											mpb.sm.LoadScene(SceneList.SceneMailBox, TransitMode.MailBox_MailEdit);
										});
									}
									else
									{
										pageFriendTop.friendList.Initialize( fpm.nm.friendListData.friend_list, fpm.dataPageSort.state.data.sortType, fpm.dataPageSort.state.data.sortOrder, filter );
									}
								break;
								
								default:
									cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
									{
										dialogYes();
										SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
									});
								break;
							}
						});
						break;

					case ExternalData.FriendListType.ResultFriendRequest:
						pageFriendTop.SortObject.SetActive(false);
						LoadPrevSortState(listType);
						filter = new UnitFilter();
						filter.SetAttributes(fpm.dataPageSort.state.data.filterAttrs);
						filter.SetRares(fpm.dataPageSort.state.data.filterRares);
						mpb.nm.FriendList( (Net.CommonData res) =>
						{
							switch((StatusCode)res.status_code)
							{
								case StatusCode.OK:
									pageFriendTop.friendList.Initialize( fpm.ed.getFirstMeetingPlayerList, fpm.dataPageSort.state.data.sortType, fpm.dataPageSort.state.data.sortOrder, filter );
								break;
								
								default:
									cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
									{
										dialogYes();
										SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
									});
								break;
							}
						});
						break;
				}

				pageFriendTop.SortLabel.text = mpb.ed.GetLanguageData( InfiniteScrollItemBase.GetLanguageIdFromSortType((InfiniteScrollItemBase.SortType)fpm.dataPageSort.state.data.sortType) );
				pageFriendTop.SortButtonSetting.SetLabelText( mpb.ed.GetLanguageData( InfiniteScrollItemBase.GetLanguageIdFromSortOrder((InfiniteScrollItemBase.SortOrder)fpm.dataPageSort.state.data.sortOrder) ) );

				pageFriendTop.friendList.SetActiveScrollBar(true);
				pageFriendTop.friendList.ResetScrollPosition();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			if (transitMode == TransitMode.Friend_Top ||
			    transitMode == TransitMode.Friend_Top_Support ||
			    transitMode == TransitMode.Friend_Top_Request ||
			    transitMode == TransitMode.Friend_Top_Accept ||
			    transitMode == TransitMode.Friend_Top_MailBox ||
				transitMode == TransitMode.Friend_Top_FriendInviteMailList ||
			    transitMode == TransitMode.Friend_Top_FirstMeeting ||
			    transitMode == TransitMode.Friend_SortPanel ||
			    transitMode == TransitMode.Friend_TypeSort ||
			    transitMode == TransitMode.Friend_TypeFilter ||
				transitMode == TransitMode.Friend_Top_Invite_SortPanel ||
				transitMode == TransitMode.Friend_Top_Invite_TypeSort ||
				transitMode == TransitMode.Friend_Top_Invite_TypeFilter ||
				transitMode == TransitMode.Friend_Top_Support_SortPanel ||
				transitMode == TransitMode.Friend_Top_Support_TypeSort ||
				transitMode == TransitMode.Friend_Top_Support_TypeFilter ||
			    (transitMode == TransitMode.Friend_FriendConfirm && fpm.ed.friendListType == ExternalData.FriendListType.List) ||
			    (transitMode == TransitMode.Friend_AcceptConfirm && fpm.ed.friendListType == ExternalData.FriendListType.Accept) ||
			    (transitMode == TransitMode.Friend_RequestConfirm && fpm.ed.friendListType == ExternalData.FriendListType.Request) ||
			    (transitMode == TransitMode.Friend_MailDeleteConfirm && fpm.ed.friendListType == ExternalData.FriendListType.MailBox) ||
			    (transitMode == TransitMode.Friend_RequestDeleteConfirm && fpm.ed.friendListType == ExternalData.FriendListType.Request) ||
			    (transitMode == TransitMode.Friend_AcceptDeleteConfirm && fpm.ed.friendListType == ExternalData.FriendListType.Accept)
				)
			{
				return true;
			}
			return false;
		}

		public override void End()
		{
			base.End();
			pageFriendTop.friendList.SetActiveScrollBar(false);
		}

		public void LoadPrevSortState(ExternalData.FriendListType _listType)
		{
			if( mpb.ed.userInfo.sfStates.ContainsKey("Friend_" + _listType ) == true )
			{
				fpm.dataPageSort.state.data = mpb.ed.userInfo.sfStates["Friend_" + _listType];
				fpm.dataPageSort.state.Keep();
			}
			else
			{
				InfiniteScrollItemBase.SFState.Data data = new InfiniteScrollItemBase.SFState.Data();
				if( _listType == ExternalData.FriendListType.List )
				{
					data.sortOrFilter = 0;
					data.sortType = 16;
					data.sortOrder = 1;
				}
				else
				{
					data.sortOrFilter = 0;
					data.sortType = 0;
					data.sortOrder = 0;
				}
				fpm.dataPageSort.state.data = data;
				fpm.dataPageSort.state.Keep();

				mpb.ed.userInfo.sfStates.Add("Friend_" + _listType, data);
				mpb.ed.userInfo.Save();
			}
		}

		// ********************************************************************************************************************
		// 全てのボタンを消す
		private void DisableItem()
		{
			pageFriendTop.SortObject.SetActive(false);
			pageFriendTop.FriendInfoObject.SetActive(false);
			pageFriendTop.FriendInfoLabel.text	= string.Empty;
			pageFriendTop.AllAcceptCancelButton.SetActive(false);
			pageFriendTop.AllAcceptCancelButton.SetActive(false);
		}
	}	// 【フレンドトップ】ページ遷移

	// ********************************************************************************************************************
	// 【メール削除確認】ページ遷移
	[Serializable]
	public class PageMailDeleteConfirm : PageBase
	{
		public PageMailDeleteConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update();

			if( isOnChanged && isOn )
			{
				List<ulong> inviteFriendIdList = mpb.ed.getAllDeleteMailList();

				if(inviteFriendIdList.Count <= 0)
				{
					return;
				}

				// メール全削除：Yesダイアログを開く
				cm.OpenCommonDialog( CommonManager.CommonDialogType.AllMailDeleteConfirm, ( closeDialogYes ) =>
				{
					mpb.ed.nm.MailDelete(inviteFriendIdList.ToArray(), (Net.CommonData res) =>
					{
						switch((StatusCode)res.status_code)
						{
							case StatusCode.OK:
								mpb.ed.friendListType = ExternalData.FriendListType.MailBox;
								mpb.sm.GetNowSceneCache().TransitPage( TransitMode.Friend_Reload );
								foreach (var mailId in inviteFriendIdList)
								{
									mpb.ed.userInfo.readedMails.Remove(mailId);
								}
								mpb.ed.userInfo.Save();
								break;
							
							default:
								cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
								{
									dialogYes();
									SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
								});
							break;
						}
					});
				}, (closeDialogNo) =>
				{
					// メール全削除：Noダイアログを閉じる
					closeDialogNo();
					mpb.sm.TransitTo(TransitMode.Friend_Top_MailBox);
				});
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Friend_MailDeleteConfirm);
		}

		public void Open(TransitMode _beforeTransitMode)
		{
			mpb.sm.TransitTo(TransitMode.Friend_MailDeleteConfirm);
		}
	}	// 【メール削除確認】ページ遷移

	// ********************************************************************************************************************
	// 【フレンド依頼削除確認】ページ遷移
	[Serializable]
	public class PageRequestDeleteConfirm : PageBase
	{
		TransitMode beforeTransitMode;

		public PageRequestDeleteConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update();

			if( isOnChanged && isOn )
			{
				List<ulong> inviteFriendIdList = mpb.ed.getRequestFriendIdList;
				if(inviteFriendIdList.Count < 1)
				{
					//合致なし：不正ダイアログを開く
					cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.GameDataUpdate, ( closeDialogOK ) =>
					{
						mpb.sm.LoadScene( SceneList.SceneBoot, TransitMode.Boot_Top);
						closeDialogOK();
						return;
					});
				}
				else
				{
					//フレンド依頼全キャンセル：Yesダイアログを開く
					cm.OpenCommonDialog( CommonManager.CommonDialogType.RequestAllRemoveConfirm, ( closeDialogYes ) =>
					{
						mpb.nm.Cancel(2, inviteFriendIdList.ToArray(), (Net.CommonData res) =>
						{
							switch((StatusCode)res.status_code)
							{
								case StatusCode.OK:
								case StatusCode.AlreadyFriend:
									mpb.ed.friendListType = ExternalData.FriendListType.Request;
									mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
								break;
								
								default:
									cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) =>
									{
										dialogYes();
										SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
									});
								break;
							}
						});
					},
					(closeDialogNo) =>
					{
						closeDialogNo();
						fpm.ReloadFriendList(beforeTransitMode);
					});
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Friend_RequestDeleteConfirm);
		}

		public void Open(TransitMode _beforeTransitMode)
		{
			beforeTransitMode = _beforeTransitMode;
			mpb.sm.TransitTo(TransitMode.Friend_RequestDeleteConfirm);
		}
	} // 【フレンド依頼削除確認】ページ遷移

	// ********************************************************************************************************************
	// 【検索ページ】データ
	[Serializable]
	public class DataSearchFriend
	{
		public UIInput	uiInputFriendId;
		public UILabel	PlayerIdLabel;
		public UILabel	sampleInputLabel;
	} // 【検索ページ】データ

	// ********************************************************************************************************************
	// 【検索ページ】ページ遷移
	private class PageSearchFriend : PageBase
	{
		public PageSearchFriend(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		private DataSearchFriend _dataSearchFriend
		{
			get
			{
				return fpm.dataSearchFriend;
			}
		}

		public override void Start()
		{
			base.Start();

			// 入力フィールドクリア
			if( _dataSearchFriend != null && _dataSearchFriend.uiInputFriendId != null )
			{
				_dataSearchFriend.uiInputFriendId.value = string.Empty;
			}

			// ユーザーID表示
			if( _dataSearchFriend != null && _dataSearchFriend.PlayerIdLabel != null )
			{
				_dataSearchFriend.PlayerIdLabel.text = string.Format("{0:#,0}", mpb.ed.getPublicId);
			}

			if (_dataSearchFriend != null && _dataSearchFriend.sampleInputLabel != null)
			{
				_dataSearchFriend.sampleInputLabel.text = mpb.ed.GetLanguageData("system_575");
				_dataSearchFriend.sampleInputLabel.color = new Color(0.8f, 0.8f, 0.8f);
				_dataSearchFriend.sampleInputLabel.fontSize = 26;
			}
		}

		public override void Update()
		{
			base.Update();

			if (_dataSearchFriend.uiInputFriendId.label.text.Length == 0 && !_dataSearchFriend.uiInputFriendId.isSelected)
			{
				_dataSearchFriend.sampleInputLabel.enabled = true;
			}
			else
			{
				_dataSearchFriend.sampleInputLabel.enabled = false;
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (TransitMode.Friend_SearchFriend == transitMode);
		}
	} // 【検索ページ】ページ遷移

	// ********************************************************************************************************************
	// 【ソートパネル】データ
	[Serializable]
	public class DataPageSort
	{
		public GameObject				sortPanel;
		public CommonButtonSetting		sortButton;
		public CommonButtonSetting		filterButton;
		public CommonButtonSetting		sortOrderUp;
		public CommonButtonSetting		sortOrderDown;

		public InfiniteScrollItemBase.SFState	state = new InfiniteScrollItemBase.SFState();	
	}	// 【ソートパネル】データ

	// ********************************************************************************************************************
	// 【ソートパネル】ページ遷移
	[Serializable]
	public class PageSortPanel : PageBase
	{
		public PageSortPanel(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		private DataPageSort dataPageSort
		{
			get
			{
				return fpm.dataPageSort;
			}
		}

		public override void Start()
		{
			base.Start();

			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();

			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Friend_SortPanel || transitMode == TransitMode.Friend_TypeSort || transitMode == TransitMode.Friend_TypeFilter ||
				transitMode == TransitMode.Friend_Top_Invite_SortPanel || transitMode == TransitMode.Friend_Top_Invite_TypeSort || transitMode == TransitMode.Friend_Top_Invite_TypeFilter ||
				transitMode == TransitMode.Friend_Top_Support_SortPanel || transitMode == TransitMode.Friend_Top_Support_TypeSort || transitMode == TransitMode.Friend_Top_Support_TypeFilter);
		}

		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			this.prevTween = false;

			if( tweens != null )
			{
				foreach( Tween c in tweens )
				{
					c.isOn = this.isOn;
				}
			}
		}
	} // 【ソートパネル】ページ遷移

	// ********************************************************************************************************************
	// 【フィルターパネル】データ
	[Serializable]
	public class DataPageTypeFilter
	{
		public List<UISprite> attrButtons;
		public List<UISprite> rareButtons;
	}	// 【フィルターパネル】データ

	// ********************************************************************************************************************
	// 【フィルターパネル】ページ遷移
	public class PageTypeFilter : PageBase
	{
		public PageTypeFilter(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		private DataPageTypeFilter pageTypeFilter
		{
			get
			{
				return fpm.dataPageTypeFilter;
			}
		}

		public override void Start()
		{
			base.Start();
			
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();

			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Friend_TypeFilter || transitMode == TransitMode.Friend_Top_Support_TypeFilter 
				|| transitMode == TransitMode.Friend_Top_Invite_TypeFilter);
		}

		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			this.prevTween = false;

			if (tweens != null)
			{
				foreach (Tween c in tweens)
				{
					c.isOn = this.isOn;
				}
			}
		}

		public void SetAllEnableAttrButtons(bool[] _attrAvailability)
		{
			for(int i = 0; i < _attrAvailability.Length; i++)
			{
				SetEnableAttributeButton(i, _attrAvailability[i]);
			}
		}

		public void SetAllEnableRareButtons(bool[] _rareAvailability)
		{
			for(int i = 0; i < _rareAvailability.Length; i++)
			{
				if( _rareAvailability[i] )
				{
					pageTypeFilter.rareButtons[i].GetComponent<CommonButtonSetting>().SetButtonType(CommonButtonSetting.ButtonType.panelOn);
				}
				else
				{
					pageTypeFilter.rareButtons[i].GetComponent<CommonButtonSetting>().SetButtonType(CommonButtonSetting.ButtonType.panelOff);
				}
			}
		}

		public void SetEnableAttributeButton(int _index, bool _flag)
		{
			// ボタンがセットされてない場合は除外
			if( pageTypeFilter.attrButtons[_index] == null )
			{
				return;
			}

			GameObject light = pageTypeFilter.attrButtons[_index].transform.Find("Light").gameObject;
			if( _flag == true )
			{
				pageTypeFilter.attrButtons[_index].color = Color.white;
				light.SetActive( true );
			}
			else
			{
				pageTypeFilter.attrButtons[_index].color = Color.gray;
				light.SetActive( false );
			}
		}
		
		public void SetEnableRareButton(int _index, bool _flag)
		{
			// ボタンがセットされてない場合は除外
			if( pageTypeFilter.rareButtons[_index] == null )
			{
				return;
			}
			
			if( _flag == true )
			{
				pageTypeFilter.rareButtons[_index].GetComponent<CommonButtonSetting>().SetButtonType(CommonButtonSetting.ButtonType.panelOn);
			}
			else
			{
				pageTypeFilter.rareButtons[_index].GetComponent<CommonButtonSetting>().SetButtonType(CommonButtonSetting.ButtonType.panelOff);
			}
		}

		public void SetEnableAllButtons( bool _flag )
		{
			for( int i = 0; i < pageTypeFilter.attrButtons.Count; i++ )
			{
				SetEnableAttributeButton(i, _flag);
			}

			for( int i = 0; i < pageTypeFilter.rareButtons.Count; i++ )
			{
				SetEnableRareButton(i, _flag);
			}
		}
	} // 【フィルターパネル】ページ遷移

	// ********************************************************************************************************************
	// 【ソートパネルの選択ソート】データ
	[Serializable]
	public class DataPageTypeSort
	{
		public List<UISprite> buttons;
	}	// 【ソートパネルの選択ソート】データ

	// ********************************************************************************************************************
	// 【ソートパネルの選択ソート】ページ遷移
	public class PageTypeSort : PageBase
	{
		public PageTypeSort(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
			foreach (UISprite buttonSprite in pageTypeSort.buttons)
			{
				buttonSprite.GetComponent<CommonButtonSetting>().SetButtonType(CommonButtonSetting.ButtonType.panelOff);
			}
		}

		private DataPageTypeSort pageTypeSort
		{
			get
			{
				return fpm.dataPageTypeSort;
			}
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Friend_TypeSort 
				|| transitMode == TransitMode.Friend_Top_Support_TypeSort
				|| transitMode == TransitMode.Friend_Top_Invite_TypeSort);
		}

		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			this.prevTween = false;

			if( tweens != null )
			{
				foreach( Tween c in tweens )
				{
					c.isOn = this.isOn;
				}
			}
		}

		public void GrayoutButtons(int _id)
		{
			foreach (UISprite buttonSprite in pageTypeSort.buttons)
			{
				string[] name = buttonSprite.gameObject.name.Split('_');

				if( int.Parse(name[0]) != _id )
				{
					buttonSprite.GetComponent<CommonButtonSetting>().SetButtonType(CommonButtonSetting.ButtonType.panelOff);
				}
				else
				{
					buttonSprite.GetComponent<CommonButtonSetting>().SetButtonType(CommonButtonSetting.ButtonType.panelOn);
				}
			}
		}
	} // 【ソートパネルの選択ソート】ページ遷移

	// ********************************************************************************************************************
	// 【ソートボタン押下】処理
	public void OnClickSortButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// ステートを初期状態に
		dataPageSort.state.Take();

		// シーン遷移
		TransitMode transit = transitMode;
		switch (transit)
		{
			case TransitMode.Friend_SortPanel:
			case TransitMode.Friend_TypeSort:
			case TransitMode.Friend_TypeFilter:
				TransitPage(TransitMode.Friend_Top);
				break;
			case TransitMode.Friend_Top_Support_SortPanel:
			case TransitMode.Friend_Top_Support_TypeSort:
			case TransitMode.Friend_Top_Support_TypeFilter:
				TransitPage(TransitMode.Friend_Top_Support);
				break;
			case TransitMode.Friend_Top_Invite_SortPanel:
			case TransitMode.Friend_Top_Invite_TypeSort:
			case TransitMode.Friend_Top_Invite_TypeFilter:
				TransitPage(TransitMode.Friend_Top_FriendInviteMailList);
				break;

			default:
				if( dataPageSort.state.data.sortOrFilter == 0 )
				{
					switch (transitMode)
					{
						case TransitMode.Friend_Top:
						case TransitMode.Friend_SortPanel:
						case TransitMode.Friend_TypeSort:
						case TransitMode.Friend_TypeFilter:
							sm.TransitTo(TransitMode.Friend_TypeSort);
							break;
						case TransitMode.Friend_Top_FriendInviteMailList:
						case TransitMode.Friend_Top_Invite_SortPanel:
						case TransitMode.Friend_Top_Invite_TypeSort:
						case TransitMode.Friend_Top_Invite_TypeFilter:
							sm.TransitTo(TransitMode.Friend_Top_Invite_TypeSort);
							break;
						case TransitMode.Friend_Top_Support:
						case TransitMode.Friend_Top_Support_SortPanel:
						case TransitMode.Friend_Top_Support_TypeSort:
						case TransitMode.Friend_Top_Support_TypeFilter:
							sm.TransitTo(TransitMode.Friend_Top_Support_TypeSort);
							break;
					}

					dataPageSort.sortButton.SetButtonType(CommonButtonSetting.ButtonType.orange);
					dataPageSort.filterButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray);

				}
				else
				{
					switch (transitMode)
					{
						case TransitMode.Friend_Top:
						case TransitMode.Friend_SortPanel:
						case TransitMode.Friend_TypeSort:
						case TransitMode.Friend_TypeFilter:
							sm.TransitTo(TransitMode.Friend_TypeFilter);
							break;
						case TransitMode.Friend_Top_FriendInviteMailList:
						case TransitMode.Friend_Top_Invite_SortPanel:
						case TransitMode.Friend_Top_Invite_TypeSort:
						case TransitMode.Friend_Top_Invite_TypeFilter:
							sm.TransitTo(TransitMode.Friend_Top_Invite_TypeFilter);
							break;
						case TransitMode.Friend_Top_Support:
						case TransitMode.Friend_Top_Support_SortPanel:
						case TransitMode.Friend_Top_Support_TypeSort:
						case TransitMode.Friend_Top_Support_TypeFilter:
							sm.TransitTo(TransitMode.Friend_Top_Support_TypeFilter);
							break;
					}

					dataPageSort.sortButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray);
					dataPageSort.filterButton.SetButtonType(CommonButtonSetting.ButtonType.orange);
				}

				pageTypeSort.GrayoutButtons(dataPageSort.state.data.sortType);

				pageTypeFilter.SetAllEnableAttrButtons(dataPageSort.state.data.filterAttrs);
				pageTypeFilter.SetAllEnableRareButtons(dataPageSort.state.data.filterRares);

				if( dataPageSort.state.data.sortOrder == 0 )
				{
					dataPageSort.sortOrderUp.SetButtonType(CommonButtonSetting.ButtonType.yellow);
					dataPageSort.sortOrderDown.SetButtonType(CommonButtonSetting.ButtonType.blueGray);
				}
				else
				{
					dataPageSort.sortOrderUp.SetButtonType(CommonButtonSetting.ButtonType.blueGray);
					dataPageSort.sortOrderDown.SetButtonType(CommonButtonSetting.ButtonType.yellow);
				}
			break;
		}
	}

	// ********************************************************************************************************************
	// ソートカテゴリを押下
	public void OnPressSortCategory(GameObject _gameObject)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		string[] s = _gameObject.name.Split('_');
		dataPageSort.state.data.sortType = int.Parse(s[0]);
		pageTypeSort.GrayoutButtons(dataPageSort.state.data.sortType);
	}

	// ********************************************************************************************************************
	// 小さい順を押下
	public void OnPressSortUpOrder()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		dataPageSort.state.data.sortOrder = 0;
		dataPageSort.sortOrderUp.SetButtonType(CommonButtonSetting.ButtonType.yellow);
		dataPageSort.sortOrderDown.SetButtonType(CommonButtonSetting.ButtonType.blueGray);
	}

	// ********************************************************************************************************************
	// 大きい順を押下
	public void OnPressSortDownOrder()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		dataPageSort.state.data.sortOrder = 1;
		dataPageSort.sortOrderUp.SetButtonType(CommonButtonSetting.ButtonType.blueGray);
		dataPageSort.sortOrderDown.SetButtonType(CommonButtonSetting.ButtonType.yellow);
	}

	// ********************************************************************************************************************
	// セレクトソートを押下
	public void OnPressSelectSort()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		if( transitMode == TransitMode.Friend_TypeSort )
			return;

		// ステートを初期状態に
		dataPageSort.state.Take();
		pageTypeSort.GrayoutButtons(dataPageSort.state.data.sortType);

		// ソートかフィルターの初期状態を変更
		dataPageSort.state.data.sortOrFilter = 0;

		TransitPage(TransitMode.Friend_TypeSort);
		dataPageSort.sortButton.SetButtonType(CommonButtonSetting.ButtonType.orange);
		dataPageSort.filterButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray);
	}

	// ********************************************************************************************************************
	// 属性フィルターを押下
	public void OnPressFilterAttributeCategory(GameObject _gameObject)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		string s = _gameObject.name.Substring(0, 1);
		int n = int.Parse(s);

		if( n < dataPageSort.state.data.filterAttrs.Length)
		{
			bool flag = !dataPageSort.state.data.filterAttrs[n];
			dataPageSort.state.data.filterAttrs[n] = flag;

			pageTypeFilter.SetEnableAttributeButton(n, flag);
		}
	}

	// ********************************************************************************************************************
	// レアリティフィルターを押下
	public void OnPressFilterRareCategory(GameObject _gameObject)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		string s = _gameObject.name.Substring(0, 1);
		int n = int.Parse(s);
		
		if( n < dataPageSort.state.data.filterRares.Length)
		{
			bool flag = !dataPageSort.state.data.filterRares[n];
			dataPageSort.state.data.filterRares[n] = flag;

			pageTypeFilter.SetEnableRareButton(n, flag);
		}
	}

	// ********************************************************************************************************************
	// すべてフィルターを押下
	public void OnPressAllFilter()
	{
		SetAllFilter( true );
	}

	// ********************************************************************************************************************
	// すべて解除を押下
	public void OnPressAllRelease()
	{
		SetAllFilter( false );
	}

	// ********************************************************************************************************************
	// 全フィルター適用変更処理
	public void SetAllFilter( bool isNofiltter )
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		for( int i = 0; i < dataPageSort.state.data.filterAttrs.Length; i++)
		{
			dataPageSort.state.data.filterAttrs[i] = isNofiltter;
		}

		for( int i = 0; i < dataPageSort.state.data.filterRares.Length; i++)
		{
			dataPageSort.state.data.filterRares[i] = isNofiltter;
		}

		pageTypeFilter.SetEnableAllButtons( isNofiltter );
	}

	// ********************************************************************************************************************
	// セレクトフィルターを押下
	public void OnPressSelectFilter()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		if( transitMode == TransitMode.Friend_TypeFilter )
			return;

		// ステートを初期状態に
		dataPageSort.state.Take();

		pageTypeFilter.SetAllEnableAttrButtons(dataPageSort.state.data.filterAttrs);
		pageTypeFilter.SetAllEnableRareButtons(dataPageSort.state.data.filterRares);

		// ソートかフィルターの初期状態を変更
		dataPageSort.state.data.sortOrFilter = 1;

		TransitPage(TransitMode.Friend_TypeFilter);

		dataPageSort.sortButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray);
		dataPageSort.filterButton.SetButtonType(CommonButtonSetting.ButtonType.orange);
	}

	// ********************************************************************************************************************
	// 「選択した順序で並び換える」ボタン押下
	public void OnPressSortEnter()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (dataPageSort.state.data.sortOrFilter == 0)
		{
			dataPageFriendTop.friendList.ListSort((InfiniteScrollItemBase.SortType)dataPageSort.state.data.sortType, (InfiniteScrollItemBase.SortOrder)dataPageSort.state.data.sortOrder);

			dataPageFriendTop.SortLabel.text = ed.GetLanguageData( InfiniteScrollItemBase.GetLanguageIdFromSortType((InfiniteScrollItemBase.SortType)dataPageSort.state.data.sortType) );
			dataPageFriendTop.SortButtonSetting.SetLabelText( ed.GetLanguageData( InfiniteScrollItemBase.GetLanguageIdFromSortOrder((InfiniteScrollItemBase.SortOrder)dataPageSort.state.data.sortOrder) ) );
		}
		else
		{
			UnitFilter filter = new UnitFilter();
			filter.SetAttributes(dataPageSort.state.data.filterAttrs);
			filter.SetRares(dataPageSort.state.data.filterRares);
			dataPageFriendTop.friendList.ListFilter(filter);
		}
		dataPageSort.state.Keep();

		// ユーザーにソート状態を保存する
		ed.userInfo.sfStates["Friend_" + ed.friendListType] = dataPageSort.state.data;
		ed.userInfo.Save();

		switch ((TransitMode)sm.nowScene.to)
		{
			case TransitMode.Friend_Top:
			case TransitMode.Friend_SortPanel:
			case TransitMode.Friend_TypeSort:
			case TransitMode.Friend_TypeFilter:
				sm.TransitTo(TransitMode.Friend_Top);
				break;
			case TransitMode.Friend_Top_FriendInviteMailList:
			case TransitMode.Friend_Top_Invite_SortPanel:
			case TransitMode.Friend_Top_Invite_TypeSort:
			case TransitMode.Friend_Top_Invite_TypeFilter:
				sm.TransitTo(TransitMode.Friend_Top_FriendInviteMailList);
				break;
			case TransitMode.Friend_Top_Support:
			case TransitMode.Friend_Top_Support_SortPanel:
			case TransitMode.Friend_Top_Support_TypeSort:
			case TransitMode.Friend_Top_Support_TypeFilter:
				sm.TransitTo(TransitMode.Friend_Top_Support);
				break;
		}
	}
}
