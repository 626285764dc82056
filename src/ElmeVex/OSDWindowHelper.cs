/*
 * Binds three on-screen forms to a shared OSDWindowHelperForm base, one subclass per form. In
 * each, GetName returns a localized title looked up in Strings, CreateForm stores a new form in
 * the inherited m_Form field, and IsNeedThisKey claims key1 through key5. The subclasses differ
 * only in title key and form type.
 */
using System;
using System.Text;

namespace ElmeVex
{
    class OSDWindowHelper_OSDZoomForm : OSDWindowHelperForm
    {
        public override string GetName() { return Strings.GetString("Progress"); }

        public override bool CreateForm()
        {
            // Each call replaces any form already held in m_Form with a new instance. It returns
            // true unconditionally, because a failing constructor throws instead of returning.
            m_Form = new OSDZoomForm();
            return true;
        }

        public override bool IsNeedThisKey(EngineWrapper.EKeys key)
        {
            // Only these five values return true; every other EngineWrapper.EKeys value yields
            // false.
            return key == EngineWrapper.EKeys.key1
                || key == EngineWrapper.EKeys.key2
                || key == EngineWrapper.EKeys.key3
                || key == EngineWrapper.EKeys.key4
                || key == EngineWrapper.EKeys.key5;
        }
    }

    class OSDWindowHelper_OSDRecordStatisticForm : OSDWindowHelperForm
    {
        public override string GetName() { return Strings.GetString("Statistics"); }

        public override bool CreateForm()
        {
            m_Form = new OSDRecordStatisticForm();
            return true;
        }

        public override bool IsNeedThisKey(EngineWrapper.EKeys key)
        {
            return key == EngineWrapper.EKeys.key1
                || key == EngineWrapper.EKeys.key2
                || key == EngineWrapper.EKeys.key3
                || key == EngineWrapper.EKeys.key4
                || key == EngineWrapper.EKeys.key5;
        }
    }

    public class OSDWindowHelper_OSDEpgGridForm : OSDWindowHelperForm
    {
        public override string GetName() { return Strings.GetString("DESC_EPGGRID"); }

        public override bool CreateForm()
        {
            m_Form = new OSDEpgGridForm();
            return true;
        }

        public override bool IsNeedThisKey(EngineWrapper.EKeys key)
        {
            return key == EngineWrapper.EKeys.key1
                || key == EngineWrapper.EKeys.key2
                || key == EngineWrapper.EKeys.key3
                || key == EngineWrapper.EKeys.key4
                || key == EngineWrapper.EKeys.key5;
        }
    }
}
