using UnityEngine;

namespace FCM
{
    /// <summary>
    /// 夜间判定开关: when a scene carries one with dicNumber 1 (the demo build), the night block is
    /// off; with none, or any other number, it stays on.
    /// </summary>
    public class IsJudNight : MonoBehaviour
    {
        public static IsJudNight nInstace;

        /// <summary>
        /// 1 关闭夜间判定
        /// </summary>
        public int dicNumber;

        private void Awake()
        {
            nInstace = this;
        }
    }
}
