/*
 * Exercises the stage's event queue, the daily trigger producer and the work clock on a freshly
 * booted game with a new school. Each test first stops the event manager or sets the incident and
 * trigger state, so only the events under test reach the queue. It then drives the clock by direct
 * Work calls or by engine waits and reads the popup through GameRun.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;
using Xunit;

namespace SchoolMaster.Tests
{
    /// <summary>The stage's event manager, trigger producer and work task, as the player builds them.</summary>
    public class EventTests
    {
        /// <summary>
        /// Scene path of the popup; FirstButton is its first cloned option button.
        /// </summary>
        const string Popup = "GameControl/StagePanel/PopupControl";
        const string FirstButton = Popup + "/ListControl/PopupItem(Clone)";

        /// <summary>
        /// Allocates an event from the manager, names it and appends it; the name alone selects the
        /// handler.
        /// </summary>
        static void Queue(EventManager events, string name)
        {
            EventInfo info = events.AllocEvent();
            info.name = name;
            events.AppendEvent(info);
        }

        [Fact]
        public void QueuedEventsShowOneAtATimeAndAnUnknownOneIsDropped()
        {
            var run = GameRun.Boot().NewSchool("明德");
            EventManager events = StageManager.Instance.EventMgr;
            string title = ConfManager.Instance.FormInfos["Teach1Start"].title;

            // While stopped, appended events queue without showing, so the popup title stays null.
            events.Stop();
            Queue(events, "NoSuchEvent");
            Queue(events, "Teach1Start");
            Queue(events, "Teach1Start");
            Assert.Null(run.Text(Popup + "/TitleText"));

            // Starting drops the unknown name with a logged error, shows the first Teach1Start and
            // leaves the second one queued, hence Count 1.
            events.Start();
            Assert.Contains("no handler for event NoSuchEvent", run.Errors);
            Assert.Equal(title, run.Text(Popup + "/TitleText"));
            Assert.Equal(1, events.Count);

            // Answering the first popup brings up the queued duplicate and empties the queue;
            // answering that one leaves no current event.
            run.Do("click " + FirstButton, "wait 1");
            Assert.Equal(title, run.Text(Popup + "/TitleText"));
            Assert.Equal(0, events.Count);
            run.Do("click " + FirstButton, "wait 1");
            Assert.Null(run.Text(Popup + "/TitleText"));
            Assert.Null(events.Current);
            run.AssertNoExceptions();
        }

        [Fact]
        public void FixedTriggersWorkOnTheirDayAndAMustTriggerAgainUntilFinished()
        {
            var run = GameRun.Boot().NewSchool("明德");
            StageManager stage = StageManager.Instance;
            var school = stage.School;
            stage.EventMgr.Stop();
            // A large incident countdown keeps random incidents out of the trace.
            school.Thing.Value = 1000;

            // Init sets 8/30, and each Work advances one day and fires that day's triggers.
            stage.TimeMgr.Init(2024, 8, 30);
            stage.TimeMgr.Work();                       // 8/31: no term yet
            Assert.Equal(0, school.Attr.Teach);
            Assert.Equal(0, stage.EventMgr.Count);

            stage.TimeMgr.Work();                       // 9/1: term 1 and the month's settlement
            Assert.Equal(1, school.Attr.Teach);
            Assert.Equal(2, stage.EventMgr.Count);

            stage.TimeMgr.Work();                       // 9/2: the settlement is not finished, so again
            Assert.Equal(3, stage.EventMgr.Count);
            // IsDue still reports the settlement pending, while term start, which fired once, is
            // not.
            Assert.True(stage.EventPdr.IsDue("MonthSettle"));
            Assert.False(stage.EventPdr.IsDue("Teach1Start"));

            // Recording MonthSettle as finished in the must-trigger set stops it being due.
            school.Mtrigg.Append("MonthSettle");
            Assert.False(stage.EventPdr.IsDue("MonthSettle"));
            run.AssertNoExceptions();
        }

        [Fact]
        public void TheWorkTaskPausesAndContinuesTheClock()
        {
            var run = GameRun.Boot().NewSchool("明德");
            StageManager stage = StageManager.Instance;
            stage.School.Thing.Value = 1000;
            stage.School.Mtrigg.Append("MonthSettle");
            // Settlement already recorded and a date past the term start, so no popup halts the
            // clock.
            stage.TimeMgr.Init(2024, 10, 2);
            stage.StartWork();
            run.Do("wait 3");
            int day = stage.TimeMgr.CurrentDay;
            // Three seconds from day 2 move the day forward by two or three, and the range allows
            // for frame timing.
            Assert.InRange(day, 4, 5);

            stage.PauseWork();
            run.Do("wait 3");
            Assert.Equal(day, stage.TimeMgr.CurrentDay);
            // While paused, the HUD time text ends with the TimeLock description.
            Assert.EndsWith(ConfManager.Instance.GetShowDesc("TimeLock"), run.Text(GameRun.Hud + "/TimeText"));

            stage.ContiWork();
            run.Do("wait 2");
            // Two seconds after continuing give exactly two more days.
            Assert.Equal(day + 2, stage.TimeMgr.CurrentDay);

            // After StopWork the day no longer moves.
            stage.StopWork();
            run.Do("wait 2");
            Assert.Equal(day + 2, stage.TimeMgr.CurrentDay);
            run.AssertNoExceptions();
        }
    }
}
