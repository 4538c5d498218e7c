// Stand-in for Unity's UI Slider: a value kept between minValue and maxValue (0 and 1 unless set),
// with onValueChanged on each change.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float m_MinValue;
        float m_MaxValue = 1f;
        float m_Value;
        SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }

        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }

        public virtual float value { get { return m_Value; } set { Set(value); } }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (v == m_Value) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }
}
