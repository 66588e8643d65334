using UnityEngine;

/// <summary>
/// Hides its own object after ShowTime seconds; the counter restarts at zero so reactivating the
/// object shows it for another full period.
/// </summary>
public class ObjectTimer : MonoBehaviour
{
    public float ShowTime = 2;
    private float _now_time;

    // Start is called before the first frame update
    void Start()
    {
        _now_time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        _now_time += Time.deltaTime;
        if (_now_time > ShowTime)
        {
            this.gameObject.SetActive(false);
            _now_time = 0;
        }
    }
}
