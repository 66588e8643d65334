/*
 * Drives a freshly made school through the GameRun helper. Each test opens a campus panel with the
 * `send` its map button would make, works it with click, set and send commands, and checks both
 * the school's data (money, build state, levels, flags) through S and the texts the panels show.
 * Money is read into a snapshot before an action, so each expected cost is a difference from that
 * snapshot. Countdowns and daily effects are played out with run.Days. Every test ends with
 * run.AssertNoExceptions().
 */
using System.Linq;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using Xunit;

namespace SchoolMaster.Tests
{
    /// <summary>
    /// Campus facilities and administration through the player: each panel opened with
    /// the `send` its map button would make, worked with click/set/send, read back with show.
    /// </summary>
    public class CampusTests
    {
        const string UI = GameRun.UI;
        const string Popup = "GameControl/StagePanel/PopupControl";
        const string Prompt = "PanelAnima/promptText";
        /// <summary>
        /// The body of TipsPanel's one-button message, where refusals such as 货币不够 and 达到上限 appear.
        /// Prompt is the short toast text.
        /// </summary>
        const string TipBody = "TipsPanel/onePanel/Scroll/Viewport/Body";

        /// <summary>
        /// Read through StageManager on every use, so it always follows the school the latest
        /// School() call made.
        /// </summary>
        static SchoolData S { get { return StageManager.Instance.School; } }
        static long Money { get { return S.Attr.Money.Value; } }

        /// <summary>
        /// Each test starts here: a boot and a new school named 明德.
        /// </summary>
        static GameRun School() { return GameRun.Boot().NewSchool("明德"); }

        /// <summary>The itemBtn at a path the `send` command can't name (a space in it).</summary>
        static void Press(string path) { Engine.Resolve(path).GetComponent<itemBtn>().btnClick(); }

        /// <summary>The first college, 文学院, built on the first plot; the tutorial finishes it at once.</summary>
        static void College(GameRun run)
        {
            // GetData(1) is that college. Later steps that need a finished college rely on its
            // state being Normal here.
            run.FirstCollege();
            Assert.Equal(BuildState.Normal, S.CollegeMgr.GetData(1).Build.State);
        }

        [Fact]
        public void Canteen_UpgradeMealStandardAndShops()
        {
            const string P = UI + "/canteenPanel";
            var run = School();
            var canteens = S.CanteenMgr.Datas;
            long money = Money;
            run.Do("send " + UI + " ShowCanteenPanel true", "send " + P + "/selfSupport/sjBtn btnClick");
            // The canteen upgrade costs 500000 and, per the countdown text, takes 10 days.
            Assert.Equal(money - 500000, Money);
            Assert.Equal(BuildState.Upgrade, canteens[1].State);
            Assert.Equal("剩余10天", run.Text(P + "/selfSupport/sjBtn/timeT"));

            // 餐标 80%: profit 1, popularity reset from its rate row
            run.Do("set " + P + "/selfSupport/Dropdown 0");
            Assert.Equal(1, canteens[1].Profit.Value);
            Assert.Equal("人气：1900", run.Text(P + "/selfSupport/rqT"));

            // enough popularity brings a tenant to the second canteen; it can be sent away
            canteens[2].Popular.Change(2000);
            // Single() demands exactly one tenant after the popularity of 2000. A rule change that
            // admits none or two fails here.
            int shop = canteens[2].Shops.Keys.Single();
            // ShowCanteen redraws the list, so the first row now carries the tenant's configured
            // name and its monthly rent.
            run.Do("send " + P + " ShowCanteen");
            Assert.Equal(ConfManager.Instance.CanteenShops[shop].name, run.Text(P + "/itemParent/Item/nameT"));
            Assert.Equal("月租金：" + canteens[2].Shops[shop], run.Text(P + "/itemParent/Item/rentT"));
            // The row's button sends the tenant away, and the canteen's shop count drops to 0.
            run.Do("send " + P + "/itemParent/Item/Button btnClick");
            Assert.Equal(0, canteens[2].ShopCount);

            // With only 1000 left, upgrading the contracted canteen is refused with 货币不够, and the
            // canteen stays Normal (checked below).
            S.Attr.Money.Value = 1000;
            run.Do("send " + P + "/contractSupport/sjBtn btnClick");
            Assert.Equal("货币不够", run.Text(TipBody));
            // closed and at once shown again, the message stays up
            run.Do("send TipsPanel CloseOnePanel", "send " + P + "/contractSupport/sjBtn btnClick", "wait 1");
            // After a second of run time the onePanel must still be active. A close followed at
            // once by a new message must not hide that new message.
            Assert.True(Engine.Resolve("TipsPanel/onePanel").gameObject.activeSelf);
            Assert.Equal(BuildState.Normal, canteens[2].State);
            run.AssertNoExceptions();
        }

        [Fact]
        public void Dormitory_ExpandUpgradeAndFurnishing()
        {
            const string P = UI + "/dormitoryPanel";
            var run = School();
            var students = S.DormtryMgr.Datas[1];
            long money = Money;
            // Confirming the expansion before any amount is chosen only gives the 请选择扩建数量 prompt
            // and costs nothing.
            run.Do("send " + UI + " ShowDormitoryPanel true", "send " + P + "/itemParent/Item/kjBtn btnClick",
                   "send " + P + "/extendPanel/YesBtn btnClick");
            Assert.Equal("请选择扩建数量", run.Text(Prompt));
            Assert.Equal(money, Money);

            // The slider at 100 and then ExtendSliderChange recompute the cost line. 100 places
            // cost 10万 (100000) and take 2 days, the 0.02 days per place used in
            // Countdowns_FinishOnTheirLastDay.
            run.Do("set " + P + "/extendSlider 100", "send " + P + " ExtendSliderChange");
            Assert.Equal("需要花费10万，耗时2天", run.Text(P + "/extendPanel/consumeT"));
            run.Do("send " + P + "/extendPanel/YesBtn btnClick");
            Assert.Equal(money - 100000, Money);
            // The students' dormitory is Expend while the expansion runs, and its row shows the
            // 2-day countdown.
            Assert.Equal(BuildState.Expend, students.State);
            Assert.Equal("剩余2天", run.Text(P + "/itemParent/Item/kjBtn/timeT"));

            // the teachers' dormitory: upgrading costs next_cost × capacity (200 × 60)
            run.Do("send " + P + "/itemParent/Item(Clone)/sjBtn btnClick");
            // Spent so far: 100000 for the expansion plus 200 × 60 = 12000 for the teachers'
            // dormitory upgrade.
            Assert.Equal(money - 100000 - 12000, Money);
            Assert.Equal("操作成功", run.Text(Prompt));
            Assert.Equal("升级中", run.Text(P + "/itemParent/Item(Clone)/sjBtn/Text"));

            // pzBtn opens the furnishing list for the first dormitory, and its first row is 热水.
            run.Do("send " + P + "/itemParent/Item/pzBtn btnClick");
            Assert.Equal("热水", run.Text(P + "/deployParent/Item/nameT"));
            run.AssertNoExceptions();
        }

        [Fact]
        public void Library_BuiltOnlyForACollege()
        {
            const string P = UI + "/venuePanel";
            var run = School();
            // With no college yet, CreatBtn finds nothing to build, and LibraryMgr stays empty.
            run.Do("send " + UI + " ShowVenuePanel true", "send " + P + " CreatBtn");
            Assert.Equal("没有可以建设的项目了", run.Text(Prompt));
            Assert.Empty(S.LibraryMgr.Datas);

            College(run);
            long money = Money;
            run.Do("send " + UI + " ShowVenuePanel true", "send " + P + " CreatBtn");
            // Once 文学院 stands, its library is offered by name. Building it costs 1000000 and 15
            // days.
            Assert.Equal("文学院图书馆", run.Text(P + "/creatItemParent/Item/nameT"));
            run.Do("send " + P + "/creatItemParent/Item/Button btnClick");
            Assert.Equal(money - 1000000, Money);
            Assert.Equal(BuildState.Build, S.LibraryMgr.Datas[1].State);
            Assert.Equal("剩余15天", run.Text(P + "/itemParent/Item/Button/timeT"));

            // `set` switches the toggle and the AIToggle send applies it, turning the library's
            // Auto on (1).
            run.Do("set " + P + "/aiToggle true", "send " + P + " AIToggle");
            Assert.Equal(1, S.LibraryMgr.Auto.Value);
            run.AssertNoExceptions();
        }

        [Fact]
        public void Stadium_BuildUpgradeAndOpen()
        {
            const string P = UI + "/sportVenuePanel";
            var run = School();
            long money = Money;
            // At 1000 money building the second stadium is refused, so StadiumMgr gets no key 2.
            S.Attr.Money.Value = 1000;
            run.Do("send " + UI + " ShowSportVenuePanel true", "send " + P + " CreatBtn",
                   "send " + P + "/creatItemParent/Item/Button btnClick");
            Assert.Equal("货币不够", run.Text(TipBody));
            Assert.False(S.StadiumMgr.Datas.ContainsKey(2));

            S.Attr.Money.Value = money;
            run.Do("send " + P + "/creatItemParent/Item/Button btnClick");
            // The new stadium costs 2000000 and 20 days, and its row is the clone. The original
            // Item row belongs to the stadium that already stood.
            Assert.Equal(money - 2000000, Money);
            Assert.Equal("剩余20天", run.Text(P + "/itemParent/Item(Clone)/Button/timeT"));
            // Upgrading that first stadium costs a further 1000000, 3000000 in all.
            run.Do("send " + P + "/itemParent/Item/Button btnClick");
            Assert.Equal(money - 3000000, Money);
            Assert.Equal("升级中", run.Text(P + "/itemParent/Item/Button/Text"));
            // With both stadiums taken, CreatBtn has nothing left to offer.
            run.Do("send " + P + " CreatBtn");
            Assert.Equal("没有可以建设的项目了", run.Text(Prompt));

            run.Do("set " + P + "/aiToggle true", "send " + P + " AIToggle");
            Assert.Equal(1, S.StadiumMgr.Open.Value);
            run.AssertNoExceptions();
        }

        [Fact]
        public void Policy_OnlyTheToggleSwitchedOnApplies()
        {
            const string Row = UI + "/adminPanel/zcPanel/Viewport/Content/Item/Btns/Item[1]";
            var run = School();
            run.Do("send " + UI + " ShowAdminPanel true");
            Assert.Equal("从严治学", run.Text(Row + "/Label"));
            // Switching the toggle on and then clicking applies 从严治学. Policy slot 1 becomes 2, and
            // the prompt gives its effect.
            run.Do("set " + Row + " true", "send " + Row + " btnClick");
            Assert.Equal(2, S.GovernMgr.Policy.Datas[1]);
            Assert.Equal("学习进步快，但学生压力大", run.Text(Prompt));

            // Switched off, the same click leaves the policy at 2.
            run.Do("set " + Row + " false", "send " + Row + " btnClick");
            Assert.Equal(2, S.GovernMgr.Policy.Datas[1]);
            run.AssertNoExceptions();
        }

        [Fact]
        public void Logistics_BuildUpgradeAndPartnerList()
        {
            const string P = UI + "/adminPanel";
            const string Rows = P + "/hqPanel/Scroll/Viewport/Content/";
            var run = School();
            long money = Money;
            run.Do("send " + UI + " ShowAdminPanel true", "send " + P + " HQClick", "send " + P + " CreatHQ");
            Assert.Equal("后勤集团", run.Text(P + "/hqPanel/CreatPanel/Scroll View/Viewport/Content/Item/nameT"));
            // Press is used because the path passes through "Scroll View". Building 后勤集团 costs
            // 600000 and 15 days, and the new row is the clone.
            Press(P + "/hqPanel/CreatPanel/Scroll View/Viewport/Content/Item/Button");
            Assert.Equal(money - 600000, Money);
            Assert.Equal("剩余15天", run.Text(Rows + "Item(Clone)/sjBtn/timeT"));

            // Upgrading the first logistics row costs another 500000 (1100000 in all) and puts
            // logistics building 1 in Upgrade.
            run.Do("send " + Rows + "Item/sjBtn btnClick");
            Assert.Equal(money - 1100000, Money);
            Assert.Equal(BuildState.Upgrade, S.LogistcMgr.Datas[1].State);

            // 后勤集团 works with companies; there are none yet
            run.Do("send " + Rows + "Item(Clone)/xqBtn btnClick");
            Assert.Equal("暂无记录", run.Text(Prompt));
            run.AssertNoExceptions();
        }

        [Fact]
        public void Partners_InviteForAVisitAndEnd()
        {
            const string P = UI + "/adminPanel";
            const string Rows = P + "/hzXQPanel/Scroll View/Viewport/Content/";
            var run = School();
            // One HandlePoint(1, 100) adds one high school to partner group 1. Its relation, read
            // under key 11, starts at 0.
            S.CooperaMgr.HandlePoint(1, 100);
            var schools = S.CooperaMgr.GetData(1);
            Assert.Equal(0, schools.Info.Get(11));

            // the partner list opens at 重点大学
            run.Do("send " + UI + " ShowAdminPanel true", "send " + P + " HZClick");
            // Below 重点大学 the partner list is refused with a prompt and hzPanel stays hidden.
            // Level.Update(2) then opens it.
            Assert.Equal("学校升格为重点大学后才能发展合作伙伴。", run.Text(Prompt));
            Assert.False(Engine.Resolve(P + "/hzPanel").gameObject.activeSelf);
            S.Attr.Level.Update(2);
            run.Do("send " + P + " HZClick");
            // 数量：1 counts the single partner added above.
            Assert.Equal("数量：1", run.Text(P + "/hzPanel/Viewport/Content/Item/Text"));
            run.Do("send " + P + "/hzPanel/Viewport/Content/Item/XQBtn btnClick");
            Assert.Equal("市第一中学", run.Text(Rows + "Item/nameT"));
            Assert.Equal("关系:0", run.Text(Rows + "Item/Text"));
            // A progress row, starting 新合作进度：, follows the partner rows while the group is not
            // full.
            Assert.StartsWith("新合作进度：", run.Text(Rows + "Item(Clone)/nameT"));
            // Press is needed for the spaced path. The invite marks the row 已邀请, and the auto
            // toggle then sets Auto to 1.
            Press(Rows + "Item/yqBtn");
            Assert.Equal("已邀请", run.Text(Rows + "Item/yqBtn/Text"));
            Assert.Equal("自动邀请", run.Text(P + "/aiToggle/Label"));
            run.Do("set " + P + "/aiToggle true", "send " + P + "/aiToggle btnClick");
            Assert.Equal(1, schools.Auto.Value);

            // the guest arrives within invite_day (3-7) days and the relation grows by 5-10
            run.Do("send " + UI + " ShowAdminPanel false");
            // Seven days cover the longest invite_day, so the guest has surely come, and the
            // relation lands in 5-10.
            run.Days(7);
            Assert.InRange(schools.Info.Get(11), 5, 10);

            run.Do("send " + UI + " ShowAdminPanel true", "send " + P + " HZClick",
                   "send " + P + "/hzPanel/Viewport/Content/Item/XQBtn btnClick");
            // zzBtn ends the partnership. The group's Count and the list counter both fall to 0.
            Press(Rows + "Item/zzBtn");
            Assert.Equal(0, schools.Count);
            Assert.Equal("数量：0", run.Text(P + "/hzPanel/Viewport/Content/Item/Text"));

            // with every high school a partner, no progress row follows the list
            S.Attr.Level.Update(3);
            // At level 3, three more partners fill the group.
            for (int i = 0; i < 3; i++) { S.CooperaMgr.HandlePoint(1, 100); }
            run.Do("send " + P + "/hzPanel/Viewport/Content/Item/XQBtn btnClick");
            // Counting /nameT lines in the shown rows: three means three partner rows. A progress
            // row would make a fourth.
            Assert.Equal(3, run.Do("show " + Rows).Split('\n').Count(l => l.Contains("/nameT: ")));
            run.AssertNoExceptions();
        }

        [Fact]
        public void ServiceCentre_OpensAtLevelTwoBuildAndUpgrade()
        {
            const string P = UI + "/servicePanel";
            var run = School();
            // Below level 2 the service centre is refused with a prompt and its panel stays
            // hidden.
            run.Do("send " + UI + " ShowServicePanel true");
            Assert.Equal("学校升格为重点大学后才能使用服务中心。", run.Text(Prompt));
            Assert.False(Engine.Resolve(P).gameObject.activeSelf);

            S.Attr.Level.Update(2);
            long money = Money;
            run.Do("send " + UI + " ShowServicePanel true");
            Assert.Equal("志愿咨询", run.Text(P + "/itemParent/Item/nameT"));
            // The two standing services start with no partner high school and no practice visits.
            Assert.Equal("合作高中：0", run.Text(P + "/itemParent/Item/xqBtn/Text"));
            Assert.Equal("实践次数：0", run.Text(P + "/itemParent/Item(Clone)/xqBtn/Text"));
            // A new service costs 500000. ServiceMgr entry 3 is in Build, and its row, the second
            // clone, reads 建设中.
            run.Do("send " + P + " CreatBtn", "send " + P + "/creatItemParent/Item/Button btnClick");
            Assert.Equal(money - 500000, Money);
            Assert.Equal(BuildState.Build, S.ServiceMgr.Datas[3].State);
            Assert.Equal("建设中", run.Text(P + "/itemParent/Item(Clone)[1]/sjBtn/Text"));

            // Upgrading the first service costs 400000 more (900000 in all) and takes 10 days.
            run.Do("send " + P + "/itemParent/Item/sjBtn btnClick");
            Assert.Equal(money - 900000, Money);
            Assert.Equal("剩余10天", run.Text(P + "/itemParent/Item/sjBtn/timeT"));

            // With no partner high school yet, the details show 暂无记录.
            run.Do("send " + P + "/itemParent/Item/xqBtn btnClick");
            Assert.Equal("暂无记录", run.Text(Prompt));

            // a high school won by the consulting service, invited from its partner list
            S.CooperaMgr.HandlePoint(1, 100);
            var schools = S.CooperaMgr.GetData(1);
            // Single() requires exactly one partner after the one HandlePoint, and its key is used
            // to read the relation.
            int partner = schools.Info.Datas.Keys.Single();
            run.Do("send " + P + "/itemParent/Item/xqBtn btnClick");
            Assert.Equal("关系:0", run.Text(P + "/xqParentPanel/Item/gxT"));
            // The invite comes from the service's detail list. The panel is then closed so the
            // days can run.
            run.Do("send " + P + "/xqParentPanel/Item/yqBtn btnClick", "send " + UI + " ShowServicePanel false");
            run.Days(7);
            Assert.InRange(schools.Info.Get(partner), 5, 10);
            run.AssertNoExceptions();
        }

        [Fact]
        public void Clubs_FoundUpgradeAndSupport()
        {
            const string P = UI + "/corporationPanel";
            var run = School();
            long money = Money;
            // At 1000 money, founding 篮球社 is refused, and AssociaMgr gets no club 2.
            S.Attr.Money.Value = 1000;
            run.Do("send " + UI + " ShowCorporationPanel true", "send " + P + " CreatBtn");
            Assert.Equal("篮球社", run.Text(P + "/creatParent/Item/nameT"));
            run.Do("send " + P + "/creatParent/Item/Button btnClick");
            Assert.Equal("货币不够", run.Text(TipBody));
            Assert.False(S.AssociaMgr.Datas.ContainsKey(2));

            S.Attr.Money.Value = money;
            // Founding costs 200000 and 10 days. Upgrading the first club then costs another
            // 200000, 400000 in all.
            run.Do("send " + P + "/creatParent/Item/Button btnClick");
            Assert.Equal(money - 200000, Money);
            Assert.Equal("剩余10天", run.Text(P + "/itemParent/Item(Clone)/sjBtn/timeT"));
            run.Do("send " + P + "/itemParent/Item/sjBtn btnClick");
            Assert.Equal(money - 400000, Money);
            Assert.Equal("升级中", run.Text(P + "/itemParent/Item/sjBtn/Text"));

            // in term time the students found a club of their own (30-50 points, one a day)
            run.Do("send " + UI + " ShowCorporationPanel false");
            // Teach = 1 puts the school in term time. The loop runs at most 50 days, stopping once
            // a third club exists.
            S.Attr.Teach = 1;
            for (int i = 0; i < 50 && S.AssociaMgr.Datas.Count < 3; i++) { run.Days(1); }
            // An Ident above 2 picks out the club the students founded from clubs 1 and 2.
            var passive = S.AssociaMgr.Datas.Values.Single(d => d.Ident > 2);
            run.Do("send " + UI + " ShowCorporationPanel true");
            money = Money;
            // The third row's zcBtn supports that club: Support becomes 1 and 3000 is paid. Its
            // bzcBtn sets Support back to 0.
            run.Do("send " + P + "/itemParent/Item(Clone)[1]/zcBtn btnClick");
            Assert.Equal(1, passive.Support.Value);
            Assert.Equal(money - 3000, Money);
            run.Do("send " + P + "/itemParent/Item(Clone)[1]/bzcBtn btnClick");
            Assert.Equal(0, passive.Support.Value);
            run.AssertNoExceptions();
        }

        [Fact]
        public void Business_OpenZonesApproveAndCloseShops()
        {
            const string P = UI + "/nBusinessPanel";
            const string Yes = "TipsPanel/twoPanel/YesBtn";
            var run = School();
            long money = Money;
            // BuildBtn first asks on the two-button panel, quoting the 30万 price.
            run.Do("send " + UI + " ShowBusinessPanel true", "send " + P + " BuildBtn");
            Assert.Equal("开辟新的商业区需要花费30万，确定吗？", run.Text("TipsPanel/twoPanel/Body"));
            // Confirm, close and a second's wait complete the purchase of 300000. The new zone
            // appears as 空铺位.
            run.Do("send " + Yes + " btnClick", "send TipsPanel CloseTwoPanel", "wait 1");
            Assert.Equal(money - 300000, Money);
            Assert.Equal("空铺位", run.Text(P + "/itemParent/Item(Clone)/nameT"));

            // the approval fee is paid before the offer
            run.Do("send " + P + "/itemParent/Item(Clone)/zsBtn btnClick");
            // The approval fee of 20000 is charged before the offer appears (320000 in all), and
            // the question ends 是否引进？.
            Assert.Equal(money - 320000, Money);
            Assert.EndsWith("是否引进？", run.Text("TipsPanel/twoPanel/Body"));
            run.Do("send " + Yes + " btnClick", "send TipsPanel CloseTwoPanel", "wait 1");
            // Zone 2 is the one just opened, the clone row, and after the second confirm it holds
            // the shop named on the row.
            var shop = S.BusinessMgr.Datas[2];
            Assert.True(shop.HasShop());
            Assert.Equal(shop.ShopName(), run.Text(P + "/itemParent/Item(Clone)/nameT"));

            // zzBtn closes the shop, emptying the zone again.
            run.Do("send " + P + "/itemParent/Item(Clone)/zzBtn btnClick");
            Assert.False(shop.HasShop());

            // A third zone brings the count to 3, and the next BuildBtn is refused with 达到上限.
            run.Do("send " + P + " BuildBtn", "send " + Yes + " btnClick", "send TipsPanel CloseTwoPanel", "wait 1");
            Assert.Equal(3, S.BusinessMgr.Datas.Count);
            run.Do("send " + P + " BuildBtn");
            Assert.Equal("达到上限", run.Text(TipBody));
            run.AssertNoExceptions();
        }

        [Fact]
        public void Activities_PlannedOnlyWhenConfirmed()
        {
            const string P = UI + "/activityPanel";
            var run = School();
            // PlanBtn on the admin panel opens the activity list. Its first row shows 校庆 at 50万.
            run.Do("send " + UI + " ShowAdminPanel true", "send " + UI + "/adminPanel PlanBtn");
            Assert.Equal("校庆", run.Text(P + "/itemParent/Item/nameT"));
            Assert.Equal("花费：50万", run.Text(P + "/itemParent/Item/coinT"));
            Assert.Equal("2024年11月8日", run.Text(P + "/itemParent/Item/timeT"));

            // Opening a row and then closing without YesClick plans nothing.
            run.Do("send " + P + "/itemParent/Item/Panel/openBtn btnClick", "send " + P + " Close");
            Assert.Empty(S.GovernMgr.Activity.Datas);

            // Opening the second row and confirming with YesClick leaves exactly one planned
            // activity, 2.
            run.Do("send " + UI + " ShowActivityPanel true", "send " + P + "/itemParent/Item(Clone)/Panel/openBtn btnClick",
                   "send " + P + " YesClick");
            Assert.Equal(new[] { 2 }, S.GovernMgr.Activity.Datas.ToArray());
            run.AssertNoExceptions();
        }

        [Fact]
        public void Countdowns_FinishOnTheirLastDay()
        {
            var run = School();
            College(run);
            var canteen = S.CanteenMgr.Datas[1];
            var students = S.DormtryMgr.Datas[1];
            canteen.Upgrade();                              // 10 days
            students.Expend(100);                           // 0.02 × 100 = 2 days
            Assert.Equal(ConfigType.ErrorCode.正确, S.AssociaMgr.DoBuild(2));   // 10 days, from level 0
            Assert.Equal(ConfigType.ErrorCode.正确, S.LibraryMgr.DoBuild(1));   // 15 days
            S.StadiumMgr.Datas[1].Upgrade();                // 15 days
            Assert.Equal(ConfigType.ErrorCode.正确, S.LogistcMgr.DoBuild(3));   // 10 days

            // After one day the 2-day expansion still runs at 1000 places. The second day ends it
            // and adds the 100 places, making 1100.
            run.Days(1);
            Assert.Equal(BuildState.Expend, students.State);
            Assert.Equal(1000, students.Capacity);
            run.Days(1);
            Assert.Equal(BuildState.Normal, students.State);
            Assert.Equal(1100, students.Capacity);

            // Nine days in, the 10-day canteen upgrade has one day left and is still level 1. The
            // tenth day finishes it at level 2, along with the 10-day club and logistics builds.
            run.Days(7);
            Assert.Equal(1, canteen.Days);
            Assert.Equal(1, canteen.Level);
            run.Days(1);
            Assert.Equal(BuildState.Normal, canteen.State);
            Assert.Equal(2, canteen.Level);
            Assert.Equal(1, S.AssociaMgr.Datas[2].Level);
            Assert.Equal(1, S.LogistcMgr.Datas[3].Level);
            Assert.Equal(BuildState.Build, S.LibraryMgr.Datas[1].State);

            // The 15-day library and stadium jobs have five days left. After them the library
            // stands at level 1 and the stadium at level 2.
            run.Days(5);
            Assert.Equal(BuildState.Normal, S.LibraryMgr.Datas[1].State);
            Assert.Equal(1, S.LibraryMgr.Datas[1].Level);
            Assert.Equal(2, S.StadiumMgr.Datas[1].Level);
            run.AssertNoExceptions();
        }

        [Fact]
        public void LibraryAutoBuy_ChargesWhatTheBooksCost()
        {
            var run = School();
            College(run);
            S.LibraryMgr.DoBuild(1);
            // Fifteen days finish the library build before auto buying is turned on.
            run.Days(15);
            var library = S.LibraryMgr.Datas[1];
            var level = ConfManager.Instance.LibraryLevels[1][library.Level];
            // Fixing min_buy and max_buy at 300 makes the purchase size certain. The expected
            // prompt prices it at 15000, that is 50 a book.
            level.min_buy = level.max_buy = 300;
            S.LibraryMgr.Auto.Value = 1;
            // Stops on the day before LibraryBookDay, so the single day that follows is the
            // purchase day.
            while (S.TimeMgr.CurrentDay != ConfManager.Instance.GetConstInt("LibraryBookDay") - 1) { run.Days(1); }
            int books = library.Books.Value;
            run.Days(1);
            Assert.Equal(books + 300, library.Books.Value);
            Assert.Equal("图书馆自动采购了300本新书，花费15000元", run.Text(Prompt));
            run.AssertNoExceptions();
        }

        [Fact]
        public void StadiumOpenToPublic_EarnsItsDailyIncome()
        {
            var run = School();
            var level = ConfManager.Instance.StadiumLevels[1][1];
            // Equal income bounds make the daily income a fixed 2000, so three days add exactly 3
            // × 2000 = 6000.
            level.income_dw = level.income_up = 2000;
            run.Do("send " + UI + " ShowSportVenuePanel true",
                   "set " + UI + "/sportVenuePanel/aiToggle true", "send " + UI + "/sportVenuePanel AIToggle",
                   "send " + UI + " ShowSportVenuePanel false");
            // The profit is read after two open days and again three days later, so the check
            // covers just those three days.
            run.Days(2);
            int profit = S.StadiumMgr.GetProfit();
            run.Days(3);
            Assert.Equal(profit + 3 * 2000, S.StadiumMgr.GetProfit());
            run.AssertNoExceptions();
        }
    }
}
