using System.Collections.Generic;
using FCM;
using UnityEngine;
using Xunit;

namespace SchoolMaster.Tests
{
    /// <summary>
    /// Youth mode (FCM_Canvas, as CallFCM instantiates it in the main scene) and the
    /// activation-code check: the limits and the check stay in force.
    /// </summary>
    public class FcmTests
    {
        const string Fcm = "FCM_Canvas(Clone)";

        /// <summary>The first run's panels: Panel1 (youth mode) → Panel2 (turn it on) → Panel3 (password).</summary>
        static readonly string[] Open = { "send " + Fcm + "/Panel1 qsnClick", "send " + Fcm + "/Panel2 KqqsnmsClick" };

        /// <summary>The guardian's password typed twice on Panel3, then its next button.</summary>
        static string[] Password(string password, string again)
        {
            return new[]
            {
                "set " + Fcm + "/Panel3/mmInput1 " + password, "set " + Fcm + "/Panel3/mmInput2 " + again,
                "send " + Fcm + "/Panel3 XYBClick",
            };
        }

        [Fact]
        public void YouthModeTurnedOnStopsPlayWhenTheDailyTimeIsUsedUp()
        {
            GameRun run = GameRun.Boot();
            run.Do(Open);
            run.Do(Password("2468", "2468"));
            Assert.Equal("今日剩余游戏时长:1.50小时", run.Text(Fcm + "/Panel8/syTime"));
            Assert.Equal(1, PlayerPrefs.GetInt(PanelControy.isFCMPatternName));

            // played time counts on the frames' time; at night (22:00-08:00) the lock comes at once
            run.Do("wait " + (FCM.GameConfig.todayOnlineTime - 100));
            if (!TimeJud.isNight()) { Assert.Null(run.Text(Fcm + "/Panel7")); }
            run.Do("wait 700");
            if (TimeJud.isNight())
            {
                Assert.Equal("夜间模式提醒", run.Text(Fcm + "/Panel7/title"));
            }
            else
            {
                Assert.Equal("输入青少年模式密码", run.Text(Fcm + "/Panel7/title"));
                Assert.StartsWith("今日你已累计使用1.50小时。", run.Text(Fcm + "/Panel7/ShowTxt"));
            }
            run.AssertNoExceptions();
        }

        [Fact]
        public void ShortDifferingAndWrongPasswordsAreRefused()
        {
            GameRun run = GameRun.Boot();
            string error = Fcm + "/Panel3/erroTxt";
            run.Do(Open);
            run.Do(Password("246", "246"));
            Assert.Equal("密码长度不够，请输入4位数!", run.Text(error));
            run.Do(Password("2468", "2469"));
            Assert.Equal("两次密码不一致，请重新输入!", run.Text(error));
            Assert.Equal(0, PlayerPrefs.GetInt(PanelControy.isFCMPatternName));

            // on: turning it off again (the hint button's Panel4 → Panel6) asks for the password
            run.Do(Password("2468", "2468"));
            run.Do("send " + Fcm + " ShowPanel4 true", "send " + Fcm + "/Panel4 GBClick",
                   "set " + Fcm + "/Panel6/srInput 8642", "send " + Fcm + "/Panel6 YZClick");
            Assert.Equal("密码错误，请重新输入!", run.Text(Fcm + "/Panel6/erroTxt"));
            Assert.Equal(1, PlayerPrefs.GetInt(PanelControy.isFCMPatternName));
        }

        [Fact]
        public void CodeControlRefusesAWrongCode()
        {
            GameRun.Boot();
            var pay = new GameObject("PayControl").AddComponent<CodeControl>();
            var results = new List<PayResult>();
            pay.Callback = (id, result) => results.Add(result);
            pay.Init(12, "school", "0123456789abcdef");
            pay.AddData(1, "pay_1", "01");

            pay.Pay(1, "0123456789");
            pay.Pay(1);
            pay.Pay(2, "0123456789");
            Assert.Equal(new[] { PayResult.PayError, PayResult.PayError, PayResult.PayError }, results);
            Assert.False(pay.IsPay(1));
            Assert.False(PlayerPrefs.HasKey("pay_1"));
        }
    }
}
