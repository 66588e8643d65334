/*
 * Holds the current date as year, month and day, and also as one int time, and raises events on
 * day, month and year changes. Init accepts either the int time or a year, month and day triple,
 * and the day-count queries take an optional year and month.
 */
namespace SchoolMaster.Base
{
    /// <summary>
    /// 时间管理器
    /// </summary>
    public interface ITimeManager
    {
        int CurrentYear { get; }

        int CurrentMonth { get; }

        int CurrentDay { get; }

        int CurrentTime { get; }

        event TimeEvent OnDayChange;

        event TimeEvent OnMonthChange;

        event TimeEvent OnYearChange;

        void Init(int time);

        void Init(int year, int month, int day);

        int GetDayByYear();

        int GetDayByYear(int year);

        int GetDayByMonth();

        int GetDayByMonth(int month);

        int GetDayByMonth(int year, int month);

        int GetSurplusDay();
    }
}
