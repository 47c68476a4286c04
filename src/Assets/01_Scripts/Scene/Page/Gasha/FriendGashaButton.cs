/*
 * Holds a point label and a gasha id for a friend gasha button.
 */
using System;
using UnityEngine;

	public class FriendGashaButton : LanguageUtil 
	{
        public UILabel usePointLabel;
        public UInt32 gashaId;
    }
