/*
 * A game calendar holding year, month and day plus a packed int form built by CommonTool. An Init
 * overload sets the start date. Work then advances one day per call, updating all four fields
 * together and raising year, month and day events in that order at boundaries. Month lengths use
 * fixed 31-day and 30-day month sets, and February follows the Gregorian leap rule.
 */
using System;
using System.Collections.Generic;
using SchoolMaster.Base;

public class TimeManager : ITimeManager
{
    /// <summary>
    /// All four fields stay in step: every date change recomputes _current_time from the year,
    /// month and day.
    /// </summary>
    int _current_year = 0;
    int _current_month = 0;
    int _current_day = 0;
    int _current_time = 0;
    /// <summary>
    /// Month 2 is in neither set; any month found in neither set is treated as February.
    /// </summary>
    HashSet<int> _big_months;
    HashSet<int> _sma_months;

    public event TimeEvent OnDayChange;
    public event TimeEvent OnMonthChange;
    public event TimeEvent OnYearChange;
    public int CurrentYear { get { return _current_year; } }
    public int CurrentMonth { get { return _current_month; } }
    public int CurrentDay { get { return _current_day; } }
    public int CurrentTime { get { return _current_time; } }

    public TimeManager()
    {
        _big_months = new HashSet<int>();
        _sma_months = new HashSet<int>();

        _big_months.Add(1);
        _big_months.Add(3);
        _big_months.Add(5);
        _big_months.Add(7);
        _big_months.Add(8);
        _big_months.Add(10);
        _big_months.Add(12);

        _sma_months.Add(4);
        _sma_months.Add(6);
        _sma_months.Add(9);
        _sma_months.Add(11);
    }

    /// <summary>
    /// The packed value is unpacked into year, month and day, so both overloads leave the same
    /// state.
    /// </summary>
    public void Init(int time)
    {
        _current_time = time;
        CommonTool.IntToTime(time, out _current_year, out _current_month, out _current_day);
    }

    public void Init(int year, int month, int day)
    {
        _current_year = year;
        _current_month = month;
        _current_day = day;
        _current_time = CommonTool.TimeToInt(_current_year, _current_month, _current_day);
    }

    public void Work()
    {
        // Exceptions from advancing, including those thrown by event handlers, are logged and
        // reported as an "Error" stat instead of reaching the caller. The date may already have
        // advanced by then.
        try
        {
            IncreaseDay();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
            UnityEngine.Debug.LogError(e.StackTrace);
            CallUmeng.Instance.AppendStat("Error", e.StackTrace);
        }
    }

    public int GetDayByYear()
    {
        return GetDayByYear(_current_year);
    }

    public int GetDayByYear(int year)
    {
        // Leap years: 2000 and 2024 give 366 days, while 1900 gives 365 because it is divisible by
        // 100 but not by 400.
        if (year % 400 == 0 || (year % 100 != 0 && year % 4 == 0))
        {
            return 366;
        }

        return 365;
    }

    public int GetDayByMonth()
    {
        return GetDayByMonth(_current_year, _current_month);
    }

    public int GetDayByMonth(int month)
    {
        return GetDayByMonth(_current_year, month);
    }

    /// <summary>
    /// Months outside both sets, including out-of-range values such as 0 or 13, get February's 28
    /// or 29 days.
    /// </summary>
    public int GetDayByMonth(int year, int month)
    {
        if (_big_months.Contains(month))
        {
            return 31;
        }
        else if (_sma_months.Contains(month))
        {
            return 30;
        }

        if (year % 400 == 0 || (year % 100 != 0 && year % 4 == 0))
        {
            return 29;
        }

        return 28;
    }

    /// <summary>
    /// Counts the days left in the year after today; December 30 gives 31 - 30 = 1, and November 30
    /// gives 0 + 31 = 31.
    /// </summary>
    public int GetSurplusDay()
    {
        int day = 0;
        day = GetDayByMonth(_current_month) - _current_day;
        for ( int month = _current_month + 1; month <= 12; month++ )
        {
            day += GetDayByMonth(month);
        }

        return day;
    }


    #region Event
    /// <summary>
    /// Raises the event only when a handler is attached; the same null check applies to the month
    /// and year helpers.
    /// </summary>
    void DoDayChange()
    {
        if ( OnDayChange != null )
        {
            OnDayChange();
        }
    }

    void DoMonthChange()
    {
        if ( OnMonthChange != null )
        {
            OnMonthChange();
        }
    }

    void DoYearChange()
    {
        if ( OnYearChange != null )
        {
            OnYearChange();
        }
    }
    #endregion


    //--------------------inner-----------------------
    void IncreaseDay()
    {
        // Year rollover is handled only in the 31-day branch because December is a 31-day month.
        // The date is updated before the events fire, so handlers read the new date.
        if ( _big_months.Contains(_current_month) )
        {
            if ( _current_day + 1 > 31 )
            {
                if ( _current_month + 1 > 12 )
                {
                    _current_year++;
                    _current_month = 1;
                    _current_day = 1;
                    _current_time = CommonTool.TimeToInt(_current_year, _current_month, _current_day);
                    DoYearChange();
                    DoMonthChange();
                    DoDayChange();
                }
                else
                {
                    _current_month++;
                    _current_day = 1;
                    _current_time = CommonTool.TimeToInt(_current_year, _current_month, _current_day);
                    DoMonthChange();
                    DoDayChange();
                }
            }
            else
            {
                _current_day++;
                _current_time = CommonTool.TimeToInt(_current_year, _current_month, _current_day);
                DoDayChange();
            }
        }
        else if ( _sma_months.Contains(_current_month) )
        {
            // A 30-day month is never 12, so the increment stays within the year.
            if ( _current_day + 1 > 30 )
            {
                _current_month++;
                _current_day = 1;
                _current_time = CommonTool.TimeToInt(_current_year, _current_month, _current_day);
                DoMonthChange();
                DoDayChange();
            }
            else
            {
                _current_day++;
                _current_time = CommonTool.TimeToInt(_current_year, _current_month, _current_day);
                DoDayChange();
            }
        }
        else
        {
            // February's leap check repeats the rule in GetDayByYear, so February 29 exists only
            // in leap years.
            if ( _current_year % 400 == 0 || (_current_year % 100 != 0 && _current_year % 4 == 0) )
            {
                if ( _current_day + 1 > 29 )
                {
                    _current_month++;
                    _current_day = 1;
                    _current_time = CommonTool.TimeToInt(_current_year, _current_month, _current_day);
                    DoMonthChange();
                    DoDayChange();
                }
                else
                {
                    _current_day++;
                    _current_time = CommonTool.TimeToInt(_current_year, _current_month, _current_day);
                    DoDayChange();
                }
            }
            else
            {
                if ( _current_day + 1 > 28 )
                {
                    _current_month++;
                    _current_day = 1;
                    _current_time = CommonTool.TimeToInt(_current_year, _current_month, _current_day);
                    DoMonthChange();
                    DoDayChange();
                }
                else
                {
                    _current_day++;
                    _current_time = CommonTool.TimeToInt(_current_year, _current_month, _current_day);
                    DoDayChange();
                }
            }
        }
    }
}
