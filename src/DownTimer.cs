/*
 * Counts down in whole seconds on a coroutine. It calls the update callback at the start and after
 * each second, and calls the finish callback once the total is reached. For a total of 3, update
 * runs at 0, 1 and 2 seconds elapsed and finish runs at 3. Only one countdown runs at a time, and
 * StopTimer cancels without calling finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DownTimer : MonoBehaviour
{
    private int _curr_time;
    private int _total_time = -1;

    private UnityAction _update_call;
    private UnityAction _finish_call;
    private Coroutine _coroutine;

    public int RestTime
    {
        get
        {
            // Reads -1 while idle, because Reset sets the total to -1 and the elapsed count to 0.
            return _total_time - _curr_time;
        }
    }

    private void Awake()
    {
        Reset();
    }

    private void Reset()
    {
        _curr_time = 0;

        _total_time = -1;

        _coroutine = null;

        _update_call = null;
        _finish_call = null;
    }

    private void DoUpdate()
    {
        if (null != _update_call)
        {
            _update_call();
        }
    }

    private void DoFinish()
    {
        if (null != _finish_call)
        {
            _finish_call();
        }
    }

    private IEnumerator CountDown()
    {
        int inter_time = 1;

        DoUpdate();
        while (true)
        {
            yield return new WaitForSeconds(inter_time);

            _curr_time += inter_time;

            if (_curr_time >= _total_time)
            {
                // Finish runs before Reset, so a StartTimer call made inside the finish callback
                // still sees the running coroutine and returns false.
                DoFinish();
                Reset();
                break;
            }

            DoUpdate();
        }
    }

    public bool StartTimer(int total_time, UnityAction update_call, UnityAction finish_call)
    {
        if(total_time <= 0 || null != _coroutine)
        {
            return false;
        }

        _total_time = total_time;
        _update_call = update_call;
        _finish_call = finish_call;
        _coroutine = StartCoroutine(CountDown());
        return true;
    }

    public void StopTimer()
    {
        if(null != _coroutine)
        {
            StopCoroutine(_coroutine);

            Reset();
        }
    }
}
