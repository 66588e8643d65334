/*
 * Observable value holders plus a helper base for raising notifications. NotifyData invokes a
 * notify delegate only when it has subscribers. ValueData wraps one value and raises OnValueChange
 * with the old and new values when Update sees a different value, while the Value setter assigns
 * silently. IntData, LongData and FloatData add a min/max range: Check tests whether adding a
 * delta would stay in range, and Change and Update clamp into the range before notifying.
 * FloatData also tracks the truncated integer part as Intv and raises OnIntvChange when it moves.
 */
namespace SchoolMaster.Base {
    public abstract class NotifyData {
        protected void DoNotifyEvent<T>(NotifyEvent<T> notify_event, T info) {
            if (notify_event != null) {
                notify_event(info);
            }
        } 
        protected void DoNotifyEvent<T1, T2>(NotifyEvent<T1, T2> notify_event, T1 info1, T2 info2) {
            if (notify_event != null) {
                notify_event(info1, info2);
            }
        }
        protected void DoNotifyEvent<T1, T2, T3>(NotifyEvent<T1, T2, T3> notify_event, T1 info1, T2 info2, T3 info3) {
            if (notify_event != null) {
                notify_event(info1, info2, info3);
            }
        }
    }

    public class ValueData<T> {
        protected T _value;

        public event ChangeEvent<T> OnValueChange;

        public virtual T Value {
            get { return _value; }
            set { _value = value; }
        }
        public ValueData(T value) {
            Reset(value);
        }

        public void Reset(T value) {
            // Reset drops every OnValueChange subscriber before setting the value, and the setter
            // raises no event, so a reset is silent.
            OnValueChange = null;
            // Goes through the virtual setter, so a subclass such as FloatData also updates its
            // derived state here, even while it is still being constructed.
            Value = value;
        }

        protected void DoChangeEvent(T old, T now) {
            if (OnValueChange != null) {
                OnValueChange(old, now);
            }
        }

        public virtual void Update(T value) {
            // Uses Equals, so the event fires only when the value actually differs.
            if (!_value.Equals(value)) {
                T old = _value;
                _value = value;
                DoChangeEvent(old, _value);
            }
        }
    }
    public class IntData : ValueData<int> {
        private int _min;
        private int _max;

        public int Min {
            get {
                return _min;
            }
        }
        public int Max {
            get {
                return _max;
            }
        }

        /// <summary>
        /// The base constructor stores value before _min and _max are set, so the starting value is
        /// not clamped to the range.
        /// </summary>
        public IntData(int value, int min = int.MinValue, int max = int.MaxValue): base(value) {
            _min = min;
            _max = max;
        }

        public bool Check(int value) {
            // A zero delta is always accepted, even when the current value already lies outside
            // the range.
            if (value == 0) {
                return true;
            }
            // Tests the delta without changing anything: with min 0, max 10 and value 8, Check(2)
            // is true and Check(3) is false.
            if (_value + value < _min) {
                return false;
            }
            if (_value + value > _max) {
                return false;
            }
            return true;
        }

        public void Change(int value) {
            if (value == 0) {
                return;
            }
            int old = _value;
            // Adds, then clamps: with min 0, max 10 and value 8, Change(5) gives 10 and notifies
            // (8, 10). The event fires even when clamping leaves the value as it was, so handlers
            // can receive an old value equal to the new one.
            _value += value;
            _value = _value < _min ? _min : _value;
            _value = _value > _max ? _max : _value;
            DoChangeEvent(old, _value); 
        }

        public override void Update(int value) {
            // Compares before clamping, so a target outside the range that clamps back to the
            // current value still notifies with old equal to now.
            if (_value == value) {
                return;
            }
            int old = _value;
            _value = value;
            _value = _value < _min ? _min : _value;
            _value = _value > _max ? _max : _value;
            DoChangeEvent(old, _value);
        }
    }

    /// <summary>
    /// Same range rules as IntData, applied to long values: the initial value is not clamped, Check
    /// accepts a zero delta, and Change and Update clamp and then notify.
    /// </summary>
    public class LongData : ValueData<long> {
        private long _min;
        private long _max;

        public long Min {
            get {
                return _min;
            }
        }
        public long Max {
            get {
                return _max;
            }
        }

        public LongData(long value, long min = long.MinValue, long max = long.MaxValue) : base(value) {
            _min = min;
            _max = max;
        }

        public bool Check(long value) {
            if (value == 0) {
                return true;
            }
            if (_value + value < _min) {
                return false;
            }
            if (_value + value > _max) {
                return false;
            }
            return true;
        }

        public void Change(long value) {
            if (value == 0) {
                return;
            }
            long old = _value;
            _value += value;
            _value = _value < _min ? _min : _value;
            _value = _value > _max ? _max : _value;
            DoChangeEvent(old, _value);
        }

        public override void Update(long value) {
            if (_value == value) {
                return;
            }
            long old = _value;
            _value = value;
            _value = _value < _min ? _min : _value;
            _value = _value > _max ? _max : _value;
            DoChangeEvent(old, _value);
        }
    }

    /// <summary>
    /// Float version that also keeps Intv, the value cast to int. The cast truncates toward zero,
    /// so 2.7 gives 2 and -0.5 gives 0.
    /// </summary>
    public class FloatData : ValueData<float> {
        private int _intv;
        private float _min;
        private float _max;
        /// <summary>
        /// This is a public delegate field, not an event, and Reset does not clear it the way it
        /// clears OnValueChange.
        /// </summary>
        public ChangeEvent<int> OnIntvChange;

        public int Intv {
            get {
                return _intv;
            }
        }
        public float Min {
            get {
                return _min;
            }
        }
        public float Max {
            get {
                return _max;
            }
        }
        public override float Value {
            get {
               return _value; 
            }
            set {
                // Assigning Value updates Intv but raises neither event.
                _value = value;
                _intv = (int)value;
            }
        }

        public FloatData(float value, float min = float.MinValue, float max = float.MaxValue) : base(value) {
            _min = min;
            _max = max;
            _intv = (int)value;
        }

        public bool Check(float value) {
            if (value == 0) {
                return true;
            }
            if (_value + value < _min) {
                return false;
            }
            if (_value + value > _max) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Intv is updated before OnValueChange runs, so its handlers see the new Intv.
        /// </summary>
        public void Change(float value) {
            if (value == 0) {
                return;
            }
            float old = _value;
            _value += value;
            _value = _value < _min ? _min : _value;
            _value = _value > _max ? _max : _value;
            // Example: value 2.7 and Change(0.5) gives 3.2, notifying (2.7, 3.2) and then Intv (2,
            // 3). Change(0.2) instead gives 2.9 and raises only the value event.
            int old_intv = _intv;
            _intv = (int)_value;
            DoChangeEvent(old, _value);
            if (old_intv != _intv) {
                if (OnIntvChange != null) {
                    OnIntvChange(old_intv, _intv);
                }
            }
        }

        public override void Update(float value) {
            // Exact float comparison; the Intv event follows only when the truncated part differs
            // after clamping.
            if (_value == value) {
                return;
            }
            float old = _value;
            _value = value;
            _value = _value < _min ? _min : _value;
            _value = _value > _max ? _max : _value;
            int old_intv = _intv;
            _intv = (int)_value;
            DoChangeEvent(old, _value);
            if (old_intv != _intv) {
                if (OnIntvChange != null) {
                    OnIntvChange(old_intv, _intv);
                }
            }
        }
    }
}
