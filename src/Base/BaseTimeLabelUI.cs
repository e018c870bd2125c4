/*
 * Rewrites the sibling Text every frame with the public time value in seconds, formatted by
 * BaseQuick.SecondsToTimeString using the four show flags; nothing here changes time itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base
{
    public class BaseTimeLabelUI : BaseMonoBehaviour
    {
        public float time;

        public bool showZeroDays = false;
        public bool showZeroHours = false;
        public bool showZeroMinutes = false;
        public bool showMilliSeconds = false;

        protected Text text;

        protected virtual void Awake()
        {
            text = GetComponent<Text>();
        }

        protected virtual void Update()
        {
            text.text = BaseQuick.SecondsToTimeString(time, showZeroDays, showZeroHours, showZeroMinutes, showMilliSeconds);
        }
    }
}
