/*
 * Slides a skill-info panel between an off-screen start and its authored position through a
 * four-phase state machine. Initialize must run first: it records positions, captures the label
 * texts as defaults, and hides the panel. Callers then request entry or exit with InWindow or
 * OutWindow. Update advances the phase each frame and eases the panel's local position.
 */
using System;
using UnityEngine;

namespace GameBattle
{
    [Serializable]
    public class SkillWindow
    {
        /// <summary>
        /// In and Out are animating; InEnd and OutEnd are resting at the shown and hidden
        /// positions.
        /// </summary>
        protected enum WindowPhase
        {
            In,
            InEnd,
            Out,
            OutEnd,
        }

        [SerializeField]
        private UILabel title;
        [SerializeField]
        private UILabel unitName;
        [SerializeField]
        private UILabel skillName;
        [SerializeField]
        private UILabel skillInfo;
        [SerializeField]
        private UIButton cancel;
        private GameObject cancelObject;
        public UIPanel panel;

        public string titleText;
        public string unitText;
        public string skillText;
        public string skillInfoText;

        private Vector3 from;
        private Vector3 to;

        private float lerpT;
        private float lerpTime;
        private float lerpTimeInv;

        private WindowPhase phase;

        public void Initialize(float height, float lerpTime)
        {
            // 初期位置取得
            to = panel.cachedTransform.localPosition;
            // The hidden position is half of height below the authored one.
            from = to - Vector3.up * height / 2.0f;
            // 画面外へ
            panel.cachedTransform.localPosition = from;
            lerpT = 0.0f;
            phase = WindowPhase.OutEnd;
            panel.cachedGameObject.SetActive(false);
            // The 0.1 s floor keeps lerpTimeInv finite for zero or negative input.
            this.lerpTime = Mathf.Max(0.1f, lerpTime);
            this.lerpTimeInv = 1.0f / this.lerpTime;
            // These public strings start as the authored label texts. Callers can replace them
            // before InWindow copies them back to the labels.
            titleText = title.text;
            unitText = unitName.text;
            skillText = skillName.text;
            skillInfoText = skillInfo.text;
            cancelObject = cancel.gameObject;
        }

        public void Update()
        {
            switch (phase)
            {
                case WindowPhase.In:
                    lerpT = Mathf.Min(lerpT + Time.deltaTime, lerpTime);
                    // lerpT counts up to lerpTime and is eased out cubic. The exact equality check
                    // works because Min clamps lerpT to lerpTime itself.
                    panel.cachedTransform.localPosition = from + (to - from) * GameUtility.EaseOutCubic(lerpT * lerpTimeInv);
                    panel.cachedGameObject.SetActive(true);
                    if (lerpT == lerpTime)
                    {
                        phase = WindowPhase.InEnd;
                    }
                    break;
                case WindowPhase.InEnd:
                    panel.cachedTransform.localPosition = to;
                    panel.cachedGameObject.SetActive(true);
                    break;
                case WindowPhase.Out:
                    lerpT = Mathf.Max(lerpT - Time.deltaTime, 0.0f);
                    // Out counts down from the current lerpT, so an exit during In reverses from
                    // wherever the panel is instead of jumping.
                    panel.cachedTransform.localPosition = from + (to - from) * GameUtility.EaseInCubic(lerpT * lerpTimeInv);
                    panel.cachedGameObject.SetActive(true);
                    if (lerpT == 0.0f)
                    {
                        phase = WindowPhase.OutEnd;
                    }
                    break;
                case WindowPhase.OutEnd:
                    panel.cachedTransform.localPosition = from;
                    // The panel is activated in every visible phase and deactivated only once it
                    // has fully left.
                    panel.cachedGameObject.SetActive(false);
                    break;
            }
        }

        public void SetCancelActive(bool active)
        {
            cancelObject.SetActive(active);
        }

        public bool isIn()
        {
            return phase == WindowPhase.In;
        }

        public bool isInEnd()
        {
            return phase == WindowPhase.InEnd;
        }
        public bool isOut()
        {
            return phase == WindowPhase.Out;
        }
        public bool isOutEnd()
        {
            return phase == WindowPhase.OutEnd;
        }

        public bool InWindow()
        {
            // Entry is allowed only from OutEnd. During an exit it returns false and the label
            // texts stay unchanged.
            if (phase != WindowPhase.OutEnd)
                return false;
            title.text = titleText;
            unitName.text = unitText;
            skillName.text = skillText;
            skillInfo.text = skillInfoText;
            phase = WindowPhase.In;
            return true;
        }

        public void OutWindow()
        {
            // OutWindow can be called from In or InEnd; repeated calls while leaving or hidden do
            // nothing.
            if (phase == WindowPhase.Out || phase == WindowPhase.OutEnd)
                return;
            phase = WindowPhase.Out;
        }
    }
}
