/*
 * Holds the school's top-level attributes: name, a teach count, money, level, repute, impact and
 * two feel values. Each wrapped value saves the record whenever it changes, and a money change
 * also raises the school's money warning; teach is a plain int saved by its setter. Pack and Init
 * write and read the same eight keys. DayHandle grants cooperation points from the school level's
 * configuration each day.
 */
using System.Collections;
using SchoolMaster.Base;
using SchoolMaster.Conf;

namespace SchoolMaster.Data
{
    public class SchoolAttr : StorageData
    {
        private ValueData<string> name;
        private int teach;
        private LongData money;
        private IntData level;

        private FloatData repute;
        private FloatData impact;
        private FloatData cfeel, wfeel;

        public ValueData<string> Name
        {
            get { return name; }
        }
        public int Teach
        {
            get { return teach; }
            set { teach = value; Save(); }
        }
        public LongData Money
        {
            get { return money; }
        }
        public IntData Level
        {
            get { return level; }
        }
        public FloatData Repute
        {
            get { return repute; }
        }
        public FloatData Impact
        {
            get { return impact; }
        }
        public FloatData Cfeel { get { return cfeel; } }
        public FloatData Wfeel { get { return wfeel; } }

        public SchoolAttr(SchoolData school, string root) : base(school, root)
        {
            teach = 0;
            name = new ValueData<string>(string.Empty);
            money = new LongData(0, 0, long.MaxValue);
            level = new IntData(1, 1, int.MaxValue);
            repute = new FloatData(0, float.MinValue, float.MaxValue);
            impact = new FloatData(0, 0, float.MaxValue);
            cfeel = new FloatData(0, float.MinValue, float.MaxValue);
            wfeel = new FloatData(0, float.MinValue, float.MaxValue);

            // Each subscription binds to the OnValueChange overload that matches that wrapper's
            // value type, so only money reaches the long overload that also calls DoMoneyWarning.
            name.OnValueChange += OnValueChange;
            money.OnValueChange += OnValueChange;
            level.OnValueChange += OnValueChange;
            repute.OnValueChange += OnValueChange;
            impact.OnValueChange += OnValueChange;
            cfeel.OnValueChange += OnValueChange;
            wfeel.OnValueChange += OnValueChange;
        }

        private void OnValueChange(int old, int now)
        {
            Save();
        }
        private void OnValueChange(float old, float now)
        {
            Save();
        }
        private void OnValueChange(long old, long now)
        {
            Save();
            root.DoMoneyWarning();
        }
        private void OnValueChange(string old, string now)
        {
            Save();
        }

        protected override void Create()
        {
            // Starting money comes from the SchoolInitMoney constant and is set before
            // base.Create. Setting it can fire the change handler that saves and raises the money
            // warning.
            money.Value = ConfManager.Instance.GetConstInt("SchoolInitMoney");
            base.Create();
        }

        protected override void DayHandle()
        {
            SchoolLevel sl = ConfManager.Instance.SchoolLevels[level.Value];
            // Every day, point kind 4 receives the organ_point of the current school level.
            root.CooperaMgr.HandlePoint(4, sl.organ_point);
        }

        public override void Reset()
        {
            // teach is assigned directly and so skips its saving setter, while each wrapped value
            // below is assigned through Value and its change handler.
            teach = 0;
            name.Value = string.Empty;
            money.Value = 0;
            level.Value = 1;
            impact.Value = 0;
            repute.Value = 0;
            cfeel.Value = 0;
            wfeel.Value = 0;
        }

        protected override void Init(Hashtable table)
        {
            int intParam = 0;
            long longParam = 0;
            float floatParam = 0;

            string stringParam = string.Empty;
            DataParseTool.Parse(table, "name", ref stringParam);
            name.Value = stringParam;

            // teach is parsed straight into the field without a Save, while the other values are
            // assigned through Value, so loading can itself trigger saves and a money warning.
            DataParseTool.Parse(table, "teach", ref teach);
            DataParseTool.Parse(table, "money", ref longParam);
            money.Value = longParam;
            DataParseTool.Parse(table, "level", ref intParam);
            level.Value = intParam;
            DataParseTool.Parse(table, "impact", ref floatParam);
            impact.Value = floatParam;
            DataParseTool.Parse(table, "repute", ref floatParam);
            repute.Value = floatParam;
            DataParseTool.Parse(table, "cfeel", ref floatParam);
            cfeel.Value = floatParam;
            DataParseTool.Parse(table, "wfeel", ref floatParam);
            wfeel.Value = floatParam;
        }
        protected override Hashtable Pack()
        {
            // These keys match the ones Init reads, so a packed table reloads into the same
            // values.
            Hashtable table = new Hashtable();
            table["name"] = name.Value;
            table["teach"] = teach;
            table["money"] = money.Value;
            table["level"] = level.Value;
            table["impact"] = impact.Value;
            table["repute"] = repute.Value;
            table["cfeel"] = cfeel.Value;
            table["wfeel"] = wfeel.Value;
            return table;
        }
    }
}
