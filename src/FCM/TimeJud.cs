using System;
using UnityEngine;

namespace FCM
{
    /// <summary>
    /// 计时控制
    /// </summary>
    public class TimeJud : MonoBehaviour
    {
        /// <summary>
        /// 单例模式
        /// </summary>
        public static TimeJud nInstace;

        /// <summary>
        /// 时间保存key
        /// </summary>
        private string saveNmae = "FCM_Time";
        /// <summary>
        /// 是否开始计时
        /// </summary>
        private bool isStar;
        /// <summary>
        /// 计时
        /// </summary>
        public int afterTime;
        /// <summary>
        /// 计时控制
        /// </summary>
        private float mTimeJud;

        /// <summary>
        /// Holds the last seen date as "yyyyMMdd".
        /// </summary>
        private string sameDayName = "SameDay";

        /// <summary>
        /// 设定测试时间
        /// </summary>
        public void SetTestTime()
        {
            //测试游戏时间
            int nTime = GameConfig.todayOnlineTime - 180;
            //重置计时器
            SetTimer(nTime);
        }

        /// <summary>
        /// 开始计时
        /// </summary>
        public void StarTime()
        {
            isStar = true;
        }

        /// <summary>
        /// 暂停计时
        /// </summary>
        public void StopTime()
        {
            isStar = false;
        }

        /// <summary>
        /// 初始化计时器
        /// </summary>
        public void InitTime()
        {
            afterTime = 0;
            // Reset the stored count before InitUI runs, because InitUI re-reads the weekday limit
            // and may start counting and show Panel8.
            SetTimer(0);
            StarTime();
            PanelControy.nInstace.InitUI();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Awake()
        {
            nInstace = this;
            //获取当前计时
            afterTime = GetTimer();
        }

        /// <summary>
        /// 计时控制
        /// </summary>
        private void Update()
        {
            // Time is only counted after the guide has been completed.
            if (PanelControy.nInstace.isFCMPattern == 1)
            {
                //如果卡顿--时间超过10秒
                if (Time.deltaTime > 10f)
                {
                    // A frame longer than 10 seconds, such as after the app was paused, is dropped
                    // whole so the gap is not counted as play.
                    return;
                }
                mTimeJud += Time.deltaTime;
                if (mTimeJud > 1)
                {
                    //获取当前计时
                    int nTimer = GetTimer();
                    if (isStar)
                    {
                        afterTime = nTimer + 1;
                        //记录这次时间
                        SetTimer(afterTime);
                    }
                    // The leftover fraction carries over, so a 2.5-second frame adds one second
                    // now and the rest on later frames.
                    mTimeJud -= 1;
                    //显示计时
                    PDTime();
                }
            }
        }

        /// <summary>
        /// 时间限制
        /// </summary>
        public void PDTime()
        {
            //如果不是同一天
            if (!isSameDay())
            {
                //初始化计时器
                InitTime();
                return;
            }

            //如果是凌晨 12点 早上8点
            if (isNight())
            {
                // Counting only resumes through StarTime, which is called from InitUI and
                // InitTime.
                StopTime();
                PanelControy.nInstace.ShowPanel7(true);
            }
            else
            {
                //如果总在线时间大于每天游戏时间
                if(afterTime > GameConfig.todayOnlineTime)
                {
                    StopTime();
                    PanelControy.nInstace.ShowPanel7(true);
                }
            }
        }

        /// <summary>
        /// 判定是否是 凌晨12 点到早上8点
        /// </summary>
        /// <returns></returns>
        public static bool isNight()
        {
            //获取当前时间 小时部分
            int nowHour = System.DateTime.Now.Hour;

            //如果Demo开启 --玩家一直在线时间
            if (IsJudNight.nInstace != null &&  IsJudNight.nInstace.dicNumber == 1)
            {
                // A loaded IsJudNight set to 1 turns off the night block.
                return false;
            }

            //如果当前时间 大于等于凌晨12点 或者小于 早上八点 则表示玩家正在这段时间段内玩游戏
            if (nowHour >= GameConfig.nightStarTime || nowHour < GameConfig.endMorning)
            {
                //凌晨 12点--早上8点 的时间段
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判定是否是同一天
        /// </summary>
        /// <returns></returns>
        bool isSameDay()
        {
            //当前时间 日期格式
            string nowTime = System.DateTime.Now.ToString("yyyyMMdd");
            if (GetSameDay() == nowTime)
            {
                //是同一天
                return true;
            }
            else
            {
                //设置当前日期
                SetSameDay(nowTime);
                //不是同一天
                return false;
            }
        }

        /// <summary>
        /// 设置时间
        /// </summary>
        /// <param name="nTime"></param>
        private void SetSameDay(string nTime)
        {
            PlayerPrefs.SetString(sameDayName, nTime);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 获取时间
        /// </summary>
        /// <returns></returns>
        private string GetSameDay()
        {
            return PlayerPrefs.GetString(sameDayName);
        }

        /// <summary>
        /// 获取计时
        /// </summary>
        /// <returns></returns>
        private int GetTimer()
        {
            return PlayerPrefs.GetInt(saveNmae);
        }

        /// <summary>
        /// 设置计时
        /// </summary>
        /// <param name="nTime"></param>
        private void SetTimer(int nTime)
        {
            PlayerPrefs.SetInt(saveNmae, nTime);
            PlayerPrefs.Save();
        }
    }
}
