/*
 * Gathers battle tuning constants, colours and localized labels, and provides the helpers that
 * pick target units, test attack areas against units, place random points inside those areas,
 * resolve attribute matchups, and drive transform, sprite and easing math. The mutable static
 * state (attribute multipliers, chain hit value, critical rate, map root Y and every label string)
 * is filled by DefaultSetting from ExternalData and GameManager, so that call must come before
 * AttributeConflict or any label property is read. Area tests flow from SearchUnit_Simple or
 * SearchUnit_Custom into SearchCircle, SearchBox or SearchCross, chosen by CircleData.type, which
 * defer to each unit's own IsHit* method. GetAutoRangeRandomPoint mirrors the same three area
 * types to pick effect positions.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameBattle;

namespace GameBattle
{
    /// <summary>
    /// ゲームで使用する便利メソッドをまとめたクラス
    /// </summary>
    public static class GameUtility
    {
        /// <summary>
        /// 下キャラのキャラ枠画像の表示サイズスケール
        /// </summary>
        public const float cUnderFrameScale = 0.64f;

        /// <summary>
        /// コマンド選択時間
        /// </summary>
        public const float cCommandLimitTime = 10f;
        /// <summary>
        /// AIコマンド選択時間（即時）
        /// </summary>
        public const float cCommandAILimitTime = -1f;
        /// <summary>
        /// 移動モーションが近づき終了する距離スケール
        /// </summary>
        public const float cAtkMoveEndT = 0.45f;

        #region 攻撃モーション

        /// <summary>
        /// 瞬間移動の距離
        /// </summary>
        public const float cAtkTeleportNear = 200f;
        /// <summary>
        /// 瞬間移動の距離
        /// </summary>
        public const float cAtkTeleportNearPow = 200f * 200f;

        #endregion

        #region ラベル再生時間

        /// <summary>
        /// ダメージ数字再生フレーム時間
        /// </summary>
        public const int cLabelDamageFrame = 60;

        /// <summary>
        /// ダメージUnique数字再生フレーム時間
        /// </summary>
        public const int cLabelUniqueDamageFrame = 90;

        /// <summary>
        /// ダメージ数字再生フレーム時間
        /// </summary>
        public const int cLabelCriticalDamageFrame = 60;

        /// <summary>
        /// 回復数字再生フレーム時間
        /// </summary>
        public const int cLabelHealFrame = 60;

        /// <summary>
        /// ダメージ数字再生フレーム時間
        /// </summary>
        public const int cLabelMissFrame = 60;

        /// <summary>
        /// Miss以外の状態表示フレーム時間
        /// </summary>
        public const int cLabelRiseFrame = 60;
        /// <summary>
        /// 連撃数再生フレーム時間
        /// </summary>
        public const int cLabelComboFrame = 360;
        /// <summary>
        /// ヒット数再生フレーム時間
        /// </summary>
        public const int cLabelHitsFrame = 60;

        /// <summary>
        /// ダメージ数字ランダム時の変動幅
        /// </summary>
        public const float cLabelDamageRandomLength = 30f;

        /// <summary>
        /// ダメージ数字の初期位置上昇値
        /// </summary>
        public const float cLabelDamageUp = 50f;
        /// <summary>
        /// ダメージ数字の位置調整時の移動距離
        /// </summary>
        public const float cLabelDamageOffsetRange = 100f;
        /// <summary>
        /// ダメージ数字の初期位置上昇値
        /// </summary>
        public const float cLabelCriticalDamageUp = 50f;
        /// <summary>
        /// 回復数字の初期位置上昇値
        /// </summary>
        public const float cLabelHealUp = 50f;
        /// <summary>
        /// Miss以外のラベル移動値
        /// </summary>
        public const float cLabelMissUp = 100f;

        /// <summary>
        /// 連撃数の表示座標Ｘ
        /// </summary>
        public const float cLabelComboPositionX = -250f;
        /// <summary>
        /// 連撃数の表示座標Ｙ
        /// </summary>
        public const float cLabelComboPositionY = 520f;

        /// <summary>
        /// ヒット数のカウンタの表示座標Ｘ
        /// </summary>
        public const float cLabelHitsPositionX = 250f;
        /// <summary>
        /// ヒット数のカウンタの表示座標Ｙ
        /// </summary>
        public const float cLabelHitsPositionY = 470f;

        /// <summary>
        /// ヒット数のコンボテキストの表示座標Ｘ
        /// </summary>
        public const float cSpriteHitsPositionX = 254f;
        /// <summary>
        /// ヒット数のコンボテキストの表示座標Ｙ
        /// </summary>
        public const float cSpriteHitsPositionY = 445f;

        /// <summary>
        /// Missラベルのスケール
        /// </summary>
        public const float cLabelStatusScale = 0.6f;

        #endregion

        #region アイテムの座標をマップグリッド化
        /// <summary>マップグリッド化した座標への比率(WIDTH)</summary>
        public const float cItemMapConvertX = 1.171875f;
        /// <summary>マップグリッド化した座標への比率(HEIGHT)</summary>
        public const float cItemMapConvertY = 1.640625f;
        #endregion アイテムの座標をマップグリッド化

        #region フィニッシャー演出

        /// <summary>
        /// フィニッシャーの暗転解除の演出における、時間経過の速度
        /// </summary>
        public const float cFinishTimeScale = 0.2f;
        #endregion

        #region HoldStart

        /// <summary>
        /// ホールドスタートの指が動いてからのコマンド時間の短縮
        /// </summary>
        public const float cHoldStartTime = 0.3f;

        /// <summary>
        /// 行動者選択時間
        /// </summary>
        public const float cActionSelectTime = 0.5f;

        #endregion

        #region パーティ編成

        /// <summary>
        /// 相棒キャラの編成数
        /// </summary>
        public const int cBuddyMember = 3;

        #endregion

        #region 属性相性

        /// <summary>
        /// 属性相性補正なし
        /// </summary>
        public const float cCriticalBase = 0.03125f;

        #endregion

        #region 「補助特徴」

        /// <summary>
        /// 補助特徴の計算係数
        /// </summary>
        public const float cSubAttributeMulti = 0.3f;

        #endregion 「補助特徴」

        #region ポリゴンライン

        /// <summary>
        /// ポリゴンラインの太さ
        /// </summary>
        public const float cPolyLineWidth = 16f;

        #endregion

        #region タッチエリア

        /// <summary>
        /// Distance in the same units as map positions; the squared form below lets callers compare
        /// against sqrMagnitude without a square root, e.g. 30 × 30 = 900.
        /// </summary>
        public const float cTouchThreShold = 30f;
        public const float cTouchThreSholdPow = cTouchThreShold * cTouchThreShold;

        #endregion

        #region マルチ戦闘
        /// <summary>リザルト待ちの警告が開始するターン値</summary>
        public const int cMultiWarningTouchTime = 10;
        #endregion

        #region 対人戦闘
        /// <summary>タイムアプウスが加算されるターン値</summary>
        public const int cPvPWarningTurn = 3;
        #endregion

        #region Camera

        /// <summary>
        /// カメラ引のスケール
        /// </summary>
        public const float cCameraFarScale = 1.25f;
        /// <summary>
        /// カメラ寄のスケール
        /// </summary>
        public const float cCameraNearScale = 0.5f;
        #endregion

        #region 連撃

        /// <summary>チェインコントロール　再生後にプレートの発生ウエイト</summary>
        public const float cChainEmitWait = 0.4f;
        /// <summary>チェインコントロール　ウエイト</summary>
        public const float cChainWait = 0.045f;

        #endregion 連撃

        #region 属性相性
        /// <summary>属性の項目数</summary>
        public const int cFieldLevel = 5;
        /// <summary>入力レベルのゲージ消費数</summary>
        public const int cFieldLevelDonwPercent = 10;
        /// <summary>連撃を入力でゲージの変動するスケール</summary>
        public const float cFieldLevelScale = 0.2f;
        /// <summary>連撃を入力でゲージの変動するスケール</summary>
        public const float cFieldBlendSkill = 0.3f;
        #endregion


        /// <summary>
        /// キャラモーションタイプ加算値
        /// </summary>
        private const long cMotionTypeOffset = 1000000000;
        /// <summary>
        /// キャラモーションボーンタイプ加算値
        /// </summary>
        private const long cBoneTypeOffset = 100000;
        /// <summary>
        /// キャラモーション加算値
        /// </summary>
        private const long cMotionOffset = 1;
        /// <summary>
        /// Touch pick radius; cTouchSqrtRadius holds its square, and GetTouchTarget compares
        /// squared distances against that value.
        /// </summary>
        public const float cTouchRadius = 60f;
        public const float cTouchUpY = 55f;
        /// <summary>
        /// Equals cTouchRadius squared (60 × 60 = 3600); it must be kept in step by hand if the
        /// radius changes, since it is not computed from it.
        /// </summary>
        public const float cTouchSqrtRadius = 3600f;
        /// <summary>
        /// Scales the vertical touch offset before the distance test, which stretches the hit
        /// circle into an ellipse taller than it is wide: a tap straight above or below a unit
        /// still hits out to about 60 / 0.591 ≈ 101.5 units.
        /// </summary>
        public const float cTouchYMultiScale = 0.59090906f;
        public const float cAtkCameraFollowW = 130f;
        public const float cAttackAddSpeed = 0.5f;
        public const float cAttackEndEffectWait = 0.3f;
        public const float cComboChakraPlateScale = 1.05f;
        public const float cFieldYDepth = 100f;

        /// <summary>
        /// クリテの画面中央座標
        /// </summary>
        public static readonly Vector2 cMapGridOffset = new Vector2(37.5f, 0f);


        /// <summary>
        /// Set to a fixed 20 by DefaultSetting; stays 0 until that call.
        /// </summary>
        public static float MultiThinkTime { get; private set; }
        /// <summary>
        /// マップ中心点座標
        /// </summary>
        public static readonly Vector2 cCenterOffset = new Vector2(0, -80);
        /// <summary>
        /// Built from cTouchUpY with the sign flipped, so changing cTouchUpY moves the touch centre
        /// that GetTouchTarget adds to each unit's map position.
        /// </summary>
        public static readonly Vector2 cTouchUpOffset = new Vector2(0, -cTouchUpY);

        #region		color

        /// <summary>
        /// ピンク
        /// </summary>
        public static readonly Color cPink = new Color32((byte)255, (byte)192, (byte)203, (byte)255);
        /// <summary>
        /// ライトシアン
        /// </summary>
        public static readonly Color cLightCyan = new Color32((byte)224, (byte)255, (byte)255, (byte)255);
        /// <summary>
        /// ペールターコイズ
        /// </summary>
        public static readonly Color cPaleTurquoise = new Color32((byte)175, (byte)238, (byte)238, (byte)255);
        /// <summary>
        /// ペールグリーン
        /// </summary>
        public static readonly Color cPaleGreen = new Color32((byte)152, (byte)251, (byte)152, (byte)255);
        /// <summary>
        /// スカイブルー
        /// </summary>
        public static readonly Color cSkyBlue = new Color32((byte)135, (byte)206, (byte)235, (byte)255);
        /// <summary>
        /// ロイヤルブルー
        /// </summary>
        public static readonly Color cRoyalBlue = new Color32((byte)65, (byte)105, (byte)225, (byte)255);
        /// <summary>
        /// アリスブルー
        /// </summary>
        public static readonly Color cAliceBlue = new Color32((byte)240, (byte)248, (byte)255, (byte)255);
        /// <summary>
        /// ライトブルー
        /// </summary>
        public static readonly Color cLightBlue = new Color32((byte)173, (byte)216, (byte)230, (byte)255);
        /// <summary>
        /// パープル
        /// </summary>
        public static readonly Color cPurple = new Color32((byte)128, (byte)000, (byte)128, (byte)255);
        /// <summary>
        /// ゴールド
        /// </summary>
        public static readonly Color cGold = new Color32((byte)255, (byte)215, (byte)000, (byte)255);
        /// <summary>
        /// オレンジ
        /// </summary>
        public static readonly Color cOrange = new Color32((byte)255, (byte)165, (byte)000, (byte)255);
        /// <summary>
        /// クリアグリーン
        /// </summary>
        public static readonly Color cClearGreen = new Color32((byte)138, (byte)255, (byte)164, (byte)255);
        /// <summary>
        /// ベージュ
        /// </summary>
        public static readonly Color cBeige = new Color32((byte)244, (byte)236, (byte)199, (byte)255);
        /// <summary>
        /// ライトグレイ
        /// </summary>
        public static readonly Color cLightGray = new Color32((byte)204, (byte)204, (byte)204, (byte)255);

        /// <summary>
        /// 半透明白
        /// </summary>
        public static readonly Color cTranslucent = new Color(1f, 1f, 1f, 0.25f);
        /// <summary>
        /// 透明白
        /// </summary>
        public static readonly Color cClearWhite = new Color(1f, 1f, 1f, 0f);
        /// <summary>
        /// 半透明
        /// </summary>
        public static readonly Color cHalfClear = new Color(1f, 1f, 1f, 0.5f);
        /// <summary>
        /// ブラインド
        /// </summary>
        public static readonly Color cBlindColor = new Color(0.3f, 0.3f, 0.3f);
        #endregion

        #region		color reset
        /// <summary>
        /// 2倍被ダメージ
        /// </summary>
        public static readonly Color cTwiceColor = new Color32((byte)255, (byte)252, (byte)11, (byte)255);
        /// <summary>
        /// 1/2被ダメージ
        /// </summary>
        public static readonly Color cReliefColor = new Color32((byte)72, (byte)247, (byte)255, (byte)255);
        #endregion color reset

        #region		color label
        /// <summary>
        /// 被ダメージ低下字色
        /// </summary>
        public static readonly Color cDamageTColor = new Color32((byte)255, (byte)64, (byte)0, (byte)255);
        /// <summary>
        /// 被ダメージ字色
        /// </summary>
        public static readonly Color cDamageNColor = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
        /// <summary>
        /// 被ダメージ低下字色
        /// </summary>
        public static readonly Color cDamageRColor = new Color32((byte)19, (byte)146, (byte)244, (byte)255);
        #endregion
        #region label status
        /// <summary>
        /// Slipの字色（紫）
        /// </summary>
        public static readonly Color CSlipColor = new Color32((byte)157, (byte)50, (byte)191, (byte)255);
        #endregion

        #region		damage attribute
        /// <summary>
        /// Copied from playerParamInfo.comboChakraLine in DefaultSetting.
        /// </summary>
        public static int SpecialChainHit { get; private set; }
        public static float CriticalUp { get; private set; }
        /// <summary>
        /// Computed in DefaultSetting from the virtual screen height and the map field height; it
        /// reads 0 before that call.
        /// </summary>
        public static float MapRootY { get; private set; }

        /// <summary>
        /// Attribute multipliers read by AttributeConflict. They start at 1 so matchups stay
        /// neutral until DefaultSetting loads the player parameters.
        /// </summary>
        private static float AttrTwice = 1f;
        private static float AttrAlleviate = 1f;

        public const float cTwiceDamageScale = 1f;
        public const float cNormalDamageScale = 0.9f;
        public const float cReliefDamageScale = 0.8f;

        /// <summary>相性有利時のヒットスケール</summary>
        public static readonly Vector3 cTwiceHitScale = Vector3.one * 1.3f;
        /// <summary>相性不利時のヒットスケール</summary>
        public static readonly Vector3 cReliefHitScale = Vector3.one * 0.8f;

        /// <summary>クリティカルエフェクトの開始スケール倍率</summary>
        public const float cCriticalStartScale = 3;
        /// <summary>クリティカルエフェクトの通常倍率</summary>
        public const float cCriticalInScale = 0.8f;
        /// <summary>クリティカルエフェクトの相性有利倍率</summary>
        public const float cCriticalTwiceScale = 0.9f;
        /// <summary>クリティカルエフェクトの相性不利倍率</summary>
        public const float cCriticalReliefScale = 0.7f;
        /// <summary>クリティカルエフェクトのY浮上り</summary>
        public const float cCriticalYOffset = 70;

        /// <summary>広がるエリアの横幅調整値</summary>
        public const int cCircleRangeOffset = -20;
        /// <summary>まっすぐ横断エリアの横幅調整値</summary>
        public const int cBlockRangeOffset = -70;
        /// <summary>十字エリアの一片の長さ調整値</summary>
        public const int cCrossRangeOffset = -30;
        /// <summary>十字エリアの一片の横幅調整値</summary>
        public const int cCrossWidthOffset = -40;

        /// <summary>ステータス効果のテロップ接尾辞：攻撃アップ</summary>
        public static string AtkUpLabel { get; private set; }
        /// <summary>ステータス効果のテロップ接尾辞：防御力アップ</summary>
        public static string ProtectLabel { get; private set; }
        /// <summary>ステータス効果のテロップ接尾辞：炎バリア</summary>
        public static string BarrierLabel { get; private set; }
        /// <summary>ステータス効果のテロップ接尾辞：攻撃力ダウン</summary>
        public static string AtkDownLabel { get; private set; }
        /// <summary>ステータス効果のテロップ接尾辞：スリップダメージ</summary>
        public static string SlipLabel { get; private set; }
        /// <summary>ステータス効果のテロップ接尾辞：HP回復封じ</summary>
        public static string HealBindLabel { get; private set; }
        /// <summary>ステータス効果のテロップ接尾辞：行動封じ</summary>
        public static string BindLabel { get; private set; }
        /// <summary>ステータス効果のテロップ接尾辞：スキル・奥義封じ</summary>
        public static string SkillBindLabel { get; private set; }
        /// <summary>ステータス効果のテロップ接尾辞：転生封じ</summary>
        public static string ChangeBindLabel { get; private set; }
        /// <summary>ステータス効果のテロップ接尾辞：転送封じ</summary>
        public static string ChakraBindLabel { get; private set; }
        /// <summary>ステータス効果のテロップ接尾辞：無効</summary>
        public static string IneffLabel { get; private set; }

        /// <summary>
        /// Help texts and the names below are localized strings looked up by key in DefaultSetting;
        /// each remains null until it runs.
        /// </summary>
        public static string HelpBind { get; private set; }
        public static string HelpSkillLack { get; private set; }
        public static string HelpSkillBind { get; private set; }
        public static string HelpChangeBind { get; private set; }

        public static string HelpSingleTarget { get; private set; }
        public static string HelpMultiPlayer { get; private set; }
        public static string HelpConnectWait { get; private set; }
        public static string HelpNextTap { get; private set; }

        /// <summary>
        /// Nine separate AI display names, loaded from keys ai_name_1 to ai_name_9.
        /// </summary>
        public static string AIName1 { get; private set; }
        public static string AIName2 { get; private set; }
        public static string AIName3 { get; private set; }
        public static string AIName4 { get; private set; }
        public static string AIName5 { get; private set; }
        public static string AIName6 { get; private set; }
        public static string AIName7 { get; private set; }
        public static string AIName8 { get; private set; }
        public static string AIName9 { get; private set; }

        public static string DisconnectUser { get; private set; }

        #endregion
        #region character outline offset

        /// <summary>
        /// キャラクターのゴースト・マッシブモーション参照用ID取得
        /// </summary>
        /// <param name="motionType">モーションタイプ</param>
        /// <param name="boneType">指定したID</param>
        /// <param name="id">ID</param>
        /// <returns>キャラモーションID</returns>
        public static long GetUnitMotionId(MotionType motionType, int boneType, int id)
        {
            // Packs three clamped fields into decimal slots: motion type times 10^9, bone type
            // times 10^5, id times 1. The clamps (0–9, 0–9999, 0–99999) keep the slots from
            // overlapping, because 9999 × 100000 stays below 10^9. For example, Attack (1), bone
            // 12 and id 3 give 1,000,000,000 + 1,200,000 + 3 = 1,001,200,003. The int results are
            // widened by the long constants, so the product cannot overflow.
            return (int)Mathf.Clamp((int)motionType, 0, 9) * cMotionTypeOffset +
                   (int)Mathf.Clamp(boneType, 0, 9999) * cBoneTypeOffset +
                   (int)Mathf.Clamp(id, 0, 99999) * cMotionOffset;
        }
        #endregion

        /// <summary>
        /// フィールド適正
        /// </summary>
        public enum ItemLevelType
        {
            /// <summary>通常</summary>
            Normal,
            /// <summary>活性</summary>
            Rare,
            /// <summary>沈静</summary>
            SRare,
        }




        /// <summary>
        /// The declaration order fixes the values used by GetUnitMotionId: Normal 0, Attack 1,
        /// Spell 2, Stand 3. Reordering these members changes every generated motion id.
        /// </summary>
        public enum MotionType
        {
            Normal,
            Attack,
            Spell,
            Stand,
        }

        #region character order

        /// <summary>
        /// Loads the per-battle parameters and localized strings into the static properties. It
        /// needs the ExternalData singleton and GameManager.instance.container to be ready; every
        /// property it sets stays at its default value until it runs.
        /// </summary>
        public static void DefaultSetting()
        {
            ExternalData externalData = SingleObject<ExternalData>.instance;
            // Fetched through the singleton again rather than the local externalData, but both
            // refer to the same instance.
            PlayerParamInfo playerParamInfo = SingleObject<ExternalData>.instance.playerParamInfo;
            AttrTwice = playerParamInfo.attrTwice;
            AttrAlleviate = playerParamInfo.attrAlleviate;
            SpecialChainHit = playerParamInfo.comboChakraLine;
            CriticalUp = playerParamInfo.criticalRate;
            MultiThinkTime = 20;
            // Half of the vertical space left over by the map field, scaled by the far camera
            // scale. For example, a screen height of 1000 and a map height of 600 give (400 × 0.5)
            // × 1.25 = 250.
            MapRootY = (SystemConfig.virtualScreenHeight - GameManager.instance.container.mapFieldHeight) * .5f * cCameraFarScale;
            AtkUpLabel = externalData.GetLanguageData("common_name_406");
            ProtectLabel = externalData.GetLanguageData("common_name_407");
            BarrierLabel = externalData.GetLanguageData("common_name_408");
            AtkDownLabel = externalData.GetLanguageData("common_name_409");
            SlipLabel = externalData.GetLanguageData("common_name_410");
            HealBindLabel = externalData.GetLanguageData("common_name_411");
            BindLabel = externalData.GetLanguageData("common_name_412");
            SkillBindLabel = externalData.GetLanguageData("common_name_413");
            ChangeBindLabel = externalData.GetLanguageData("common_name_414");
            ChakraBindLabel = externalData.GetLanguageData("common_name_415");
            IneffLabel = externalData.GetLanguageData("system_546");


            HelpBind = externalData.GetLanguageData("system_416");
            HelpSkillLack = externalData.GetLanguageData("system_602");
            HelpSkillBind = externalData.GetLanguageData("system_417");
            HelpChangeBind = externalData.GetLanguageData("system_418");

            HelpSingleTarget = externalData.GetLanguageData("system_543");
            HelpMultiPlayer = externalData.GetLanguageData("system_544");
            HelpConnectWait = externalData.GetLanguageData("system_545");
            HelpNextTap = externalData.GetLanguageData("system_271");

            DisconnectUser = externalData.GetLanguageData("system_559");

            AIName1 = externalData.GetLanguageData("ai_name_1");
            AIName2 = externalData.GetLanguageData("ai_name_2");
            AIName3 = externalData.GetLanguageData("ai_name_3");
            AIName4 = externalData.GetLanguageData("ai_name_4");
            AIName5 = externalData.GetLanguageData("ai_name_5");
            AIName6 = externalData.GetLanguageData("ai_name_6");
            AIName7 = externalData.GetLanguageData("ai_name_7");
            AIName8 = externalData.GetLanguageData("ai_name_8");
            AIName9 = externalData.GetLanguageData("ai_name_9");
        }

        /// <summary>
        /// 立ち絵のオーダーを生成
        /// </summary>
        /// <param name="unitData">ユニットデータ</param>
        /// <param name="skillsData">スキルデータ</param>
        /// <returns>立ち絵オーダー</returns>
        public static UnitSpriteCreate.OrderInfo OrderCreate(Unit unitData, params Skill[] skillsData)
        {
            // Builds the full set of motion ids for one unit. All of them share the unit's boneId
            // as the bone field, so they differ only in motion type and in the id slot.
            UnitSpriteCreate.OrderInfo result = new UnitSpriteCreate.OrderInfo();
            result.mock_id = unitData.boneId;
            result.sprite_id = unitData.imageId;
            result.cutin_id = unitData.cutInImageId;
            // Fixed ids 1 to 5 under MotionType.Normal select the stand, move, hit, chain and
            // s_motion clips. With boneId 12, stand_id is 12 × 100000 + 1 = 1,200,001.
            result.stand_id = GetUnitMotionId(GameUtility.MotionType.Normal, result.mock_id, 1);
            // The extra stand motions and the attack motion take their ids from the unit data
            // instead of fixed numbers; standby skill ids are also filed under MotionType.Stand.
            result.stand_exId = GetUnitMotionId(GameUtility.MotionType.Stand, result.mock_id, unitData.standBoneId);
            result.move_id = GetUnitMotionId(GameUtility.MotionType.Normal, result.mock_id, 2);
            result.hit_id = GetUnitMotionId(GameUtility.MotionType.Normal, result.mock_id, 3);
            result.chain_id = GetUnitMotionId(GameUtility.MotionType.Normal, result.mock_id, 4);
            result.s_motion_id = GetUnitMotionId(GameUtility.MotionType.Normal, result.mock_id, 5);
            result.attack_id = GetUnitMotionId(GameUtility.MotionType.Attack, result.mock_id, unitData.attackBoneId);
            result.stand_sExId = GetUnitMotionId(GameUtility.MotionType.Stand, result.mock_id, unitData.standbySkillId);
            result.stand_ssExId = GetUnitMotionId(GameUtility.MotionType.Stand, result.mock_id, unitData.standbySSkillId);
            // Adds one entry to each of ex_ids and ex_efs per skill, in argument order, so the two
            // lists stay index-aligned. When no skills are passed, neither list gains an entry.
            foreach (Skill skillData in skillsData)
            {
                result.ex_ids.Add(GetUnitMotionId(GameUtility.MotionType.Spell, result.mock_id, skillData.skillBoneId));
                // Stores the raw skill bone id, without the motion packing, cast to uint.
                result.ex_efs.Add((uint)skillData.skillBoneId);
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Picks the colour of the attack line by attack type: Secret gets cPurple, and Skill,
        /// Attack and any other value get white.
        /// </summary>
        public static Color GetAtkLineColor(CharacterBase.UseAttackType atktype)
        {
            switch (atktype)
            {
                case CharacterBase.UseAttackType.Skill:
                    return Color.white;
                case CharacterBase.UseAttackType.Secret:
                    return GameUtility.cPurple;

                case CharacterBase.UseAttackType.Attack:
                default:
                    return Color.white;
            }
        }
        /// <summary>
        /// Rotates v by rot degrees using the matrix [cos, sin; −sin, cos], which turns clockwise
        /// in a y-up frame: Vector2.up with rot 90 becomes (1, 0). A rotation of zero returns the
        /// input unchanged, skipping the trigonometry.
        /// </summary>
        public static Vector2 VectorRotate(Vector2 v, float rot)
        {
            if (rot == 0)
            {
                return v;
            }
            float angle = rot * Mathf.Deg2Rad;
            float sin = Mathf.Sin(angle);
            float cos = Mathf.Cos(angle);
            return new Vector2(v.x * cos + v.y * sin, -v.x * sin + v.y * cos);
        }

        #region		touch
        /// <summary>
        /// タッチUI情報から検索
        /// </summary>
        /// <param name="position">マップ上の座標</param>
        /// <param name="frontUnit">優先権をもつユニット情報</param>
        /// <param name="units">キャラクター情報</param>
        /// <returns>絞り込んだ対象者</returns>
        public static CharacterUnit GetTouchTarget(Vector2 position, CharacterUnit frontUnit, IEnumerable<CharacterUnit> units)
        {
            // Returns the unit whose touch point is nearest the tap within the elliptical touch
            // radius, or null if none is close enough. A frontUnit that is hit wins outright, even
            // when another unit is nearer.
            var MinDS = float.PositiveInfinity;
            var result = (CharacterUnit)null;

            // Uses the implicit bool conversion, so a null or destroyed frontUnit skips the
            // priority check.
            if (frontUnit)
            {
                // The touch point sits at mapPosition plus cTouchUpOffset rather than at the
                // unit's own position. The y difference is then multiplied by cTouchYMultiScale
                // before squaring, giving the ellipse described at cTouchYMultiScale.
                var v = (frontUnit.mapPosition + cTouchUpOffset) - position;
                v.y *= cTouchYMultiScale;
                var d = v.sqrMagnitude;
                if (d < cTouchSqrtRadius)
                {
                    return frontUnit;
                }
            }

            foreach (var item in units)
            {
                // frontUnit was already tested above and missed, so it is skipped here and cannot
                // be picked on the fallback pass.
                if (frontUnit == item)
                {
                    continue;
                }
                var v = (item.mapPosition + cTouchUpOffset) - position;
                v.y *= cTouchYMultiScale;
                var ds = v.sqrMagnitude;
                // A candidate must be inside the radius and strictly nearer than the best so far;
                // on equal distances the earlier unit in the sequence wins.
                if (ds < cTouchSqrtRadius && ds < MinDS)
                {
                    result = item;
                    MinDS = ds;
                }
            }
            return result;
        }

        #endregion
        #region		ai unit search
        /// <summary>
        /// もっとも近いユニットを取得します
        /// </summary>
        /// <param name="position">起点</param>
        /// <param name="units">検索対象</param>
        /// <returns>最も近いキャラクター</returns>
        public static CharacterUnit GetNearTarget(Vector2 position, IEnumerable<CharacterUnit> units, CharacterUnit lastSelectOrNoUnit)
        {
            // Returns the unit nearest to position by squared map distance, excluding
            // lastSelectOrNoUnit. That excluded unit is returned only when it appeared in units
            // and no other candidate existed; an empty sequence yields null.
            var MinDS = float.PositiveInfinity;
            var result = (CharacterUnit)null;
            var isLastHit = false;
            foreach (var item in units)
            {
                if (item == lastSelectOrNoUnit)
                {
                    isLastHit = true;
                    continue;
                }
                var ds = (item.mapPosition - position).sqrMagnitude;
                if (ds < MinDS)
                {
                    result = item;
                    MinDS = ds;
                }
            }
            // Falls back to the excluded unit when it was the only candidate, so a lone target can
            // still be picked again instead of returning null.
            return result == null && isLastHit ? lastSelectOrNoUnit : result;
        }
        /// <summary>
        /// もっともHPが低いユニットを取得
        /// </summary>
        /// <param name="position">起点</param>
        /// <param name="units">検索対象</param>
        /// <returns>最もHPの低いキャラクター</returns>
        public static CharacterUnit GetLowHPTarget(Vector2 position, IEnumerable<CharacterUnit> units)
        {
            // Linear scan for the lowest current hp; on ties the first unit in the sequence wins.
            // The position argument plays no part in the choice, and an empty sequence yields
            // null.
            var hp = int.MaxValue;
            var result = (CharacterUnit)null;
            foreach (var item in units)
            {
                if (item.hp < hp)
                {
                    result = item;
                    hp = item.hp;
                }
            }
            return result;
        }
        /// <summary>
        /// もっとも最大HPが低いユニットを取得
        /// </summary>
        /// <param name="position">起点</param>
        /// <param name="units">検索対象</param>
        /// <returns>最も最大HPが低いキャラクター</returns>
        public static CharacterUnit GetLowMaxHPTarget(Vector2 position, IEnumerable<CharacterUnit> units)
        {
            // The same scan as GetLowHPTarget but over maxHp; ties go to the first unit, and an
            // empty sequence yields null.
            var hp = int.MaxValue;
            var result = (CharacterUnit)null;
            foreach (var item in units)
            {
                if (item.maxHp < hp)
                {
                    result = item;
                    hp = item.maxHp;
                }
            }
            return result;
        }
        /// <summary>
        /// 属性の範囲内で近い対象者を返します
        /// </summary>
        /// <param name="position">起点</param>
        /// <param name="type">属性条件</param>
        /// <param name="units">検索対象</param>
        /// <returns>属性範囲で最も近いキャラクター</returns>
        public static CharacterUnit GetAttrNearTarget(Vector2 position, AIPattern.AIType.Type type, IEnumerable<CharacterUnit> units, CharacterUnit lastSelectOrNoUnit)
        {
            // Maps the AI types Attr1 to Attr5 to attribute values 1 to 5; any other type skips
            // filtering and just returns the nearest unit.
            var atk = 0;
            switch (type)
            {
                case AIPattern.AIType.Type.Attr1: atk = 1; break;
                case AIPattern.AIType.Type.Attr2: atk = 2; break;
                case AIPattern.AIType.Type.Attr3: atk = 3; break;
                case AIPattern.AIType.Type.Attr4: atk = 4; break;
                case AIPattern.AIType.Type.Attr5: atk = 5; break;
                default:
                    return GetNearTarget(position, units, lastSelectOrNoUnit);
            }
            var matchings = new List<CharacterUnit>();

            foreach (var item in units)
            {
                if (item.attribute == atk)
                {
                    matchings.Add(item);
                }
            }

            // If no unit has the wanted attribute, the search widens to every unit instead of
            // returning null, so an attribute-based AI still acts on the nearest target.
            return GetNearTarget(position,
                                 matchings.Count == 0 ? (IEnumerable<CharacterUnit>)units : (IEnumerable<CharacterUnit>)matchings,
                                 lastSelectOrNoUnit);

        }
        /// <summary>
        /// 攻撃範囲が最大最小の情報を返します。
        /// </summary>
        /// <param name="minCircle">最小かどうか</param>
        /// <param name="units">検索対象</param>
        /// <param name="exclusionUnit">除外キャラクター</param>
        /// <returns>範囲が最小最大キャラクター</returns>
        public static CharacterUnit GetCircleTarget(bool minCircle, IEnumerable<CharacterUnit> units, CharacterUnit exclusionUnit)
        {
            // Finds the unit with the smallest or the largest attack circle width, skipping
            // exclusionUnit. When the largest is wanted, widths are negated so the same "less
            // than" test picks the maximum: widths 40 and 90 become −40 and −90, and the unit with
            // 90 wins. Ties keep the first unit; an empty or fully excluded sequence yields null.
            var min = int.MaxValue;
            /// 小さいものを探る
            var rate = minCircle ? 1 : -1;
            var result = (CharacterUnit)null;
            foreach (var item in units)
            {
                if (item == exclusionUnit)
                {
                    continue;
                }
                var width = item.attackInfo.circle.width * rate;
                if (width < min)
                {
                    result = item;
                    min = width;
                }
            }
            return result;
        }
        /// <summary>
        /// 連携可能なキャラクター情報を返します。
        /// </summary>
        /// <param name="units">連携候補</param>
        /// <param name="targets">xを満たすと見なされるステージ上のキャラクター</param>
        /// <returns>連携可能者</returns>
        public static List<CharacterUnit> SearchChainUnit(IEnumerable<CharacterUnit> units, IEnumerable<CharacterUnit> targets)
        {
            // Keeps every unit that can join a chain: not a boss part, not bound by a buff, and
            // with at least one target inside its own attack area. The area is tested from the
            // unit's map position with the table offset applied through SearchUnit_Simple.
            var result = new List<CharacterUnit>();
            foreach (var item in units)
            {
                if (item.isBossParts)
                {
                    continue;
                }
                if (item.buff.isBind())
                {
                    continue;
                }
                var us = SearchUnit_Simple(item.attackInfo.circle, item.mapPosition, targets);
                if (us.Count == 0)
                {
                    continue;
                }
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// キャラクター情報から座標の平均値を返します
        /// </summary>
        /// <param name="targets">情報から座標を作ります</param>
        /// <returns>座標の平均値</returns>
        public static Vector2 GetAveragePoint(IEnumerable<CharacterUnit> targets)
        {
            // Returns the centre of the axis-aligned bounding box of the targets, not the mean of
            // their positions: units at x = 0, 10 and 100 give 50, not about 36.7. With no targets
            // the infinities are never replaced, and the result has NaN components.
            var min = new Vector2(float.PositiveInfinity, float.PositiveInfinity);
            var max = new Vector2(float.NegativeInfinity, float.NegativeInfinity);
            foreach (var target in targets)
            {
                var position = target.mapPosition;
                min.x = Mathf.Min(min.x, position.x);
                min.y = Mathf.Min(min.y, position.y);
                max.x = Mathf.Max(max.x, position.x);
                max.y = Mathf.Max(max.y, position.y);
            }
            return (max + min) * .5f;
        }
        #endregion
        /// <summary>
        /// 円の情報からマッチするキャラクター情報を返します(マップ座標)
        /// </summary>
        /// <param name="circleInfo">円範囲テーブル情報</param>
        /// <param name="position">座標</param>
        /// <param name="units">検索対象</param>
        /// <returns>範囲内にヒットしているキャラクター</returns>
        public static List<CharacterUnit> SearchUnit_Simple(CircleData circleInfo, Vector2 position, IEnumerable<CharacterUnit> units)
        {
            // Shifts the area origin by the table offsets and uses the table angle. Type 1 selects
            // a box, type 2 a cross, and 0 or any other value a circle.
            position.x += (float)circleInfo.circleOffsetX;
            position.y += (float)circleInfo.circleOffsetY;
            switch (circleInfo.type)
            {
                default:
                case 0:
                    return SearchCircle(position, circleInfo.circleAngle, circleInfo.width, circleInfo.param, units);
                case 1:
                    return SearchBox(position, circleInfo.circleAngle, circleInfo.width, circleInfo.param, units);
                case 2:
                    return SearchCross(position, circleInfo.circleAngle, circleInfo.width, circleInfo.param, units);
            }
        }
        /// <summary>
        /// 円の情報からマッチするキャラクター情報を返します(マップ座標)
        /// </summary>
        /// <param name="circleInfo">円範囲テーブル情報</param>
        /// <param name="position">座標</param>
        /// <param name="rot">方向</param>
        /// <param name="units">検索対象</param>
        /// <returns>範囲内にヒットしているキャラクター</returns>
        public static List<CharacterUnit> SearchUnit_Custom(CircleData circleInfo, Vector2 position, float rot, IEnumerable<CharacterUnit> units)
        {
            // Unlike SearchUnit_Simple, this uses the given position and rot as they are and
            // ignores the table offset and angle, so the caller must already have applied any
            // offset.
            switch (circleInfo.type)
            {
                default:
                case 0:
                    return SearchCircle(position, rot, circleInfo.width, circleInfo.param, units);
                case 1:
                    return SearchBox(position, rot, circleInfo.width, circleInfo.param, units);
                case 2:
                    return SearchCross(position, rot, circleInfo.width, circleInfo.param, units);
            }
        }

        #region private SearchUnit_*
        /// <summary>
        /// EffTools拡張をした円の当たり判定
        /// </summary>
        /// <param name="position">中心(Parent-Local)</param>
        /// <param name="rot">方向</param>
        /// <param name="param1">横幅</param>
        /// <param name="param2">角度</param>
        /// <param name="units">判定対象</param>
        /// <returns></returns>
        static List<CharacterUnit> SearchCircle(Vector2 position, float rot, int param1, int param2, IEnumerable<CharacterUnit> units)
        {
            // param2 is halved before the hit test, so a table angle of 90 is passed as 45; the
            // name suggests a half-angle either side of rot, but the interpretation belongs to
            // IsHitCircle.
            var result = new List<CharacterUnit>();
            foreach (var item in units)
            {
                if (item.IsHitCircle(position, rot, param1, param2 * .5f))
                {
                    result.Add(item);
                }
            }
            return result;
        }
        /// <summary>
        /// 矩形の当たり判定
        /// </summary>
        /// <param name="position">中心(Parent-Local)</param>
        /// <param name="rot">方向</param>
        /// <param name="param1">横幅</param>
        /// <param name="param2">縦長</param>
        /// <param name="units">判定対象</param>
        /// <returns></returns>
        static List<CharacterUnit> SearchBox(Vector2 position, float rot, int param1, int param2, IEnumerable<CharacterUnit> units)
        {
            var result = new List<CharacterUnit>();
            // Builds the facing direction by rotating Vector2.up by rot and passing it through
            // FlipY; SearchCross builds it the same way, so box and cross areas face alike for the
            // same rot.
            var direction = (VectorRotate(Vector2.up, rot)).FlipY();
            foreach (var item in units)
            {
                if (item.IsHitBox(position, direction, param1, param2))
                {
                    result.Add(item);
                }
            }
            return result;
        }
        /// <summary>
        /// 十字の当たり判定
        /// </summary>
        /// <param name="position">中心(Parent-Local)</param>
        /// <param name="rot">方向</param>
        /// <param name="param1">分岐幅</param>
        /// <param name="param2">縦横横幅</param>
        /// <param name="units">判定対象</param>
        /// <returns></returns>
        static List<CharacterUnit> SearchCross(Vector2 position, float rot, int param1, int param2, IEnumerable<CharacterUnit> units)
        {
            var result = new List<CharacterUnit>();
            var direction = (VectorRotate(Vector2.up, rot)).FlipY();
            foreach (var item in units)
            {
                if (item.IsHitCross(position, direction, param1, param2))
                {
                    result.Add(item);
                }
            }
            return result;
        }
        #endregion

        #region  camera trans <math>

        /// <summary>
        /// 原点に対して、指定した子Transformを単位行列化（変換しない形にする）
        /// </summary>
        /// <param name="child">対象の子Transform</param>
        public static void SetTransIdentity(this Transform child, Transform parent)
        {
            // Returns without change when either Transform is null or destroyed, using Unity's
            // object-to-bool check.
            if (false == child || false == parent)
            {
                return;
            }

            // Reparents the child, then resets its local transform. The local position is
            // Vector3.back, one unit along negative z, not zero.
            child.parent = parent;
            child.localPosition = Vector3.back;
            child.localScale = Vector3.one;
            child.localRotation = Quaternion.identity;
        }
        /// <summary>
        /// 指定した子Transformを ローカルに偽装する
        /// </summary>
        public static void SetTransFakeIdentity(Transform child, Transform parent)
        {
            // Matches the parent's world position and rotation without reparenting. Scale is
            // copied from the parent's localScale into the child's localScale, so the two only
            // match on screen when their parents are scaled alike.
            if (false == child || false == parent)
            {
                return;
            }
            child.position = parent.position;
            child.localScale = parent.localScale;
            child.rotation = parent.rotation;
        }
        #endregion
        #region math
        public static Vector2 Point2BackDistance(Vector2 from, Vector2 to, float back_distance)
        {
            // Returns the point on the line from `from` toward `to` that stops back_distance short
            // of `to`. For example, from (0,0) to (10,0) with back_distance 3 gives (7,0). When
            // the points coincide, or are closer than back_distance, `from` is returned instead of
            // a point behind it.
            var vector = to - from;
            if (vector == Vector2.zero)
            {
                return from;
            }
            var nvector = vector.normalized;
            // The dot product of a unit vector with the vector it came from is just that vector's
            // length.
            var distance = Vector2.Dot(nvector, vector);
            if (distance < back_distance)
            {
                return from;
            }
            return from + nvector * (distance - back_distance);
        }
        /// <summary>
        /// CharacterInfo.csの抽出箇所を利用してランダムな座標を取得する
        /// </summary>
        /// <param name="circleInfo">円範囲テーブル情報</param>
        /// <param name="point">エフェクト起点</param>
        /// <param name="value">-0.5f..0.5fに丸められた値</param>
        /// <returns>移動後の演出起点</returns>
        public static Vector2 GetAutoRangeRandomPoint(CircleData circleInfo, Vector2 point, float value)
        {
            //補正
            point.x -= (float)circleInfo.circleOffsetX;
            // Subtracts the table offsets, the opposite of the shift in SearchUnit_Simple, then
            // adds a random offset for the area type: 0 or any unknown value picks a circle, 1 a
            // box, 2 a cross.
            point.y -= (float)circleInfo.circleOffsetY;
            switch (circleInfo.type)
            {
                default:
                case 0:
                    return point + GetRandomCircleRange(circleInfo, value);
                case 1:
                    return point + GetRandomBoxRange(circleInfo, value);
                case 2:
                    return point + GetRandomCrossRange(circleInfo, value);
            }
        }

        /// <summary>
        /// Packs the table's two offset fields into a Vector2 without any other change.
        /// </summary>
        public static Vector2 CircleOffsetToVector2(CircleData circleInfo)
        {
            return new Vector2((float)circleInfo.circleOffsetX, (float)circleInfo.circleOffsetY);
        }
        private static Vector2 GetRandomCircleRange(CircleData circleInfo, float value)
        {
            GameManager manager = GameManager.instance;
            // A negative value asks for a random radius factor, RandomValue × 0.5 + 0.5; otherwise
            // value is used directly. The factor is scaled by the circle width less 1, e.g. value
            // 0.5 with width 200 gives radius 99.
            var width = ((value < 0) ? manager.RandomValue * .5f + .5f : value) * circleInfo.width - 1;//-1は端数の調整
            // Spreads the angle around circleAngle by the table's param: with param 60 the result
            // varies by up to 30 degrees either side, assuming RandomValue runs from 0 to 1.
            var rot = (manager.RandomValue - .5f) * circleInfo.param + circleInfo.circleAngle;
            // The radius is laid along Vector2.down before rotating, so circleAngle 0 points the
            // sample downward.
            return VectorRotate(Vector2.down * width, rot);
        }
        private static Vector2 GetRandomBoxRange(CircleData circleInfo, float value)
        {
            GameManager manager = GameManager.instance;
            var randX = manager.RandomValue - .5f;
            var randY = manager.RandomValue - .5f;
            // With a non-negative value, one axis, chosen at random, is pinned to ±value with the
            // sign of its random sample. This puts the point on a line parallel to the box edge;
            // value 0.5 puts it exactly on the edge.
            if (0f <= value)
            {
                if (manager.RandomRange(0, 2) == 0)
                {
                    randX = randX < 0 ? -value : value;
                }
                else
                {
                    randY = randY < 0 ? -value : value;
                }
            }
            // Scales x by width and y by param, then rotates by the table angle so the sample
            // follows the box's orientation.
            return VectorRotate(new Vector2(randX * circleInfo.width, randY * circleInfo.param), circleInfo.circleAngle);
        }
        private static Vector2 GetRandomCrossRange(CircleData circleInfo, float value)
        {
            GameManager manager = GameManager.instance;
            int lradius, sradius;
            // Picks one cross arm at random by swapping which table value stretches x and which
            // stretches y; the rest matches GetRandomBoxRange.
            if (manager.RandomRange(0, 2) == 0)
            {
                lradius = circleInfo.width;
                sradius = circleInfo.param;
            }
            else
            {
                lradius = circleInfo.param;
                sradius = circleInfo.width;
            }
            var randX = manager.RandomValue - .5f;
            var randY = manager.RandomValue - .5f;
            if (0f <= value)
            {
                if (manager.RandomRange(0, 2) == 0)
                {
                    randX = randX < 0 ? -value : value;
                }
                else
                {
                    randY = randY < 0 ? -value : value;
                }
            }
            return VectorRotate(new Vector2(randX * lradius, randY * sradius), circleInfo.circleAngle);
        }
        /// <summary>
        /// 属性相性を返す
        /// </summary>
        /// <param name="attack">攻撃属性</param>
        /// <param name="defence">防御属性</param>
        /// <returns>倍率</returns>
        public static float? AttributeConflict(int attack, int defence)
        {
            // Attack attributes outside 1 to 5 give null, meaning no attribute applies; defence
            // attributes outside that range give the neutral 1.
            if (attack != Mathf.Clamp(attack, 1, 5)) { return null; }
            if (defence != Mathf.Clamp(defence, 1, 5)) { return 1f; }
            // Local copies shadow the static fields so the returns below read these values.
            var AttrTwice = GameUtility.AttrTwice;
            var AttrAlleviate = GameUtility.AttrAlleviate;
            attack--;
            defence--;
            // After the shift to 0-based, attributes 3 and 4 (inputs 4 and 5) form a separate pair
            // from the three-way cycle 0, 1 and 2.
            var isAttackLight = 3 <= attack;
            var isDefenceLight = 3 <= defence;
            if (attack == defence) { return 1f; }
            // A match across the two groups is neutral, as is using the same attribute.
            if (isAttackLight ^ isDefenceLight) { return 1f; }
            // Between the two attributes of the pair, each is strong against the other, so either
            // direction returns AttrTwice.
            if (isAttackLight) { return AttrTwice; }
            // Three-way cycle in which each attribute is strong against the next one: input 1
            // against 2 gives (0 + 1) % 3 = 1, a match, so AttrTwice; input 2 against 1 gives 2,
            // not 0, so AttrAlleviate.
            return (attack + 1) % 3 == defence ? AttrTwice : AttrAlleviate;
        }
        #endregion
        /// <summary>
        /// Turns texture t into an overlay of sprite s. It parents t under s with an identity local
        /// transform, copies its type and size, and draws it one depth above s with the sprite's
        /// own texture region.
        /// </summary>
        public static void SetAddTextureChild(UISprite s, UITexture t, Shader shader)
        {
            UISpriteData sd = s.GetAtlasSprite();

            t.cachedTransform.parent = s.cachedTransform;
            t.cachedTransform.localPosition = Vector3.zero;
            t.cachedTransform.localScale = Vector3.one;
            t.cachedTransform.localRotation = Quaternion.identity;
            t.cachedGameObject.SetActive(true);
            t.type = s.type;
            t.width = s.width;
            t.height = s.height;
            // The overlay starts fully transparent, so nothing shows until its colour is animated.
            t.color = Color.clear; //白点なしで演出
            // Without a shader argument, the shader is looked up by name.
            t.shader = shader ?? Shader.Find("Custom/NT/MinusAddBlend Colored");
            t.depth = s.depth + 1;

            var tex = t.mainTexture = s.mainTexture;
            // Converts the atlas pixel rect to normalized UVs. With no sprite data an empty Rect
            // is used, and with no texture the size passed is 0 × 0.
            t.uvRect = NGUIMath.ConvertToTexCoords((sd != null) ? new Rect(sd.x, sd.y, sd.width, sd.height) : default(Rect), tex ? tex.width : 0, tex ? tex.height : 0);
            // NGUI border order is left, bottom, right, top; with no sprite data the border is
            // cleared.
            t.border = (sd != null) ? new Vector4(sd.borderLeft, sd.borderBottom, sd.borderRight, sd.borderTop) : Vector4.zero;
        }

        #region rank up effect

        /// <summary>
        /// A scale wobble for t from 0 to 1 that starts and ends at (1,1,1). At t = 0.5, x dips to
        /// 0.5 while y is back at 1; at t = 0.25, x is about 1.19 and y about 0.53, because the y
        /// swing shrinks as EaseInQuad(t) grows.
        /// </summary>
        public static Vector3 RankUpLerpToVec3(float t)
        {
            var ret = Vector3.one;
            ret.x += Mathf.Sin(EaseOutQuad(t) * 2f * Mathf.PI) * .5f;
            ret.y -= Mathf.Sin(t * 2f * Mathf.PI) * (1f - EaseInQuad(t)) * .5f;
            return ret;
        }

        #endregion

        #region easing

        /// <summary>
        /// Does not clamp t, so values outside 0 to 1 extrapolate past from or to.
        /// </summary>
        public static float Lerp(float from, float to, float t)
        {
            return from + ((to - from) * t);
        }

        /// <summary>
        /// Maps 0 to 0, 0.5 to 0.5 and 1 to 1 with a cubic that flattens at the midpoint: fast out,
        /// slow through the middle, fast in.
        /// </summary>
        public static float EaseOutInCubic(float t)
        {
            t = t * 2f - 1f;
            return ((t * t * t) * .5f) + 0.5f;
        }

        /// <summary>
        /// The ease-out variants mirror the matching ease-in curve by evaluating it on 1 − t and
        /// subtracting from 1; EaseOutQuad(0.5) = 0.75.
        /// </summary>
        public static float EaseOutQuad(float t)
        {
            t = 1f - t;
            return 1f - (t * t);
        }

        public static float EaseOutCubic(float t)
        {
            t = 1f - t;
            return 1f - (t * t * t);
        }

        public static float EaseOutQuart(float t)
        {
            t = 1f - t;
            return 1f - (t * t * t * t);
        }

        public static float EaseOutQuint(float t)
        {
            t = 1f - t;
            return 1f - (t * t * t * t * t);
        }

        /// <summary>
        /// The back constant makes the curve overshoot past 1 before it settles at 1 when t = 1.
        /// </summary>
        public static float EaseOutBack(float t)
        {
            const float BACK = 1.70158f;
            const float BACK_CALC = BACK + 1f;
            t = 1f - t;
            return 1f - (t * t * (BACK_CALC * t - BACK));
        }

        public static float EaseInQuad(float t)
        {
            return t * t;
        }

        public static float EaseInCubic(float t)
        {
            return t * t * t;
        }

        public static float EaseInQuart(float t)
        {
            return t * t * t * t;
        }

        public static float EaseInQuint(float t)
        {
            return t * t * t * t * t;
        }

        /// <summary>
        /// Dips below 0 early on before rising to 1 at t = 1, the mirror of EaseOutBack.
        /// </summary>
        public static float EaseInBack(float t)
        {
            const float BACK = 1.70158f;
            const float BACK_CALC = BACK + 1f;
            return t * t * (BACK_CALC * t - BACK);
        }

        /// <summary>
        /// Runs the ease-in curve on the first half and the ease-out curve on the second, each
        /// squeezed into half the range, so both meet at 0.5 when t = 0.5.
        /// </summary>
        public static float EaseInOutQuad(float t)
        {
            return t < 0.5f ?
                EaseInQuad(t * 2f) * 0.5f :
                (EaseOutQuad((t - 0.5f) * 2f) * 0.5f) + 0.5f;
        }

        public static float EaseInOutCubic(float t)
        {
            return t < 0.5f ?
                EaseInCubic(t * 2f) * 0.5f :
                (EaseOutCubic((t - 0.5f) * 2f) * 0.5f) + 0.5f;
        }

        public static float EaseInOutQuart(float t)
        {
            return t < 0.5f ?
                EaseInQuart(t * 2f) * 0.5f :
                (EaseOutQuart((t - 0.5f) * 2f) * 0.5f) + 0.5f;
        }

        public static float EaseInOutQuint(float t)
        {
            return t < 0.5f ?
                EaseInQuint(t * 2f) * 0.5f :
                (EaseOutQuint((t - 0.5f) * 2f) * 0.5f) + 0.5f;
        }

        /// <summary>
        /// Remaps t to −1 … 1 and returns 1 minus its square: 0 at both ends and 1 at t = 0.5. The
        /// higher powers below keep the peak flatter and fall faster near the ends.
        /// </summary>
        public static float EaseQuadRoundTrip(float t)
        {
            t = t * 2f - 1f;
            return 1f - (t * t);
        }

        public static float EaseQuartRoundTrip(float t)
        {
            t = t * 2f - 1f;
            return 1f - (t * t * t * t);
        }

        public static float EaseOctaRoundTrip(float t)
        {
            t = t * 2f - 1f;
            return 1f - (t * t * t * t * t * t * t * t);
        }

        /// <summary>
        /// A cosine round trip: 0 at t = 0, 1 at t = 0.5 and back to 0 at t = 1, with smooth starts
        /// and stops.
        /// </summary>
        public static float EaseCircle(float t)
        {
            return ((-Mathf.Cos(t * 2f * Mathf.PI)) * 0.5f) + 0.5f;
        }

        #endregion
    }
}
