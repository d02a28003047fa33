/*
 * Tracks the current scenario as a position in a chain linked through each scenario's next field.
 * Assigning Scenario keeps IsEnable equal to whether a scenario is set. Calling CheckToNext on the
 * last scenario therefore leaves Scenario null and IsEnable false.
 */
using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
	public class ScenarioProcess : Singleton<ScenarioProcess>
    {
        private Scenario curScenario;

        public Scenario Scenario
        {
            get { return curScenario; }
            set
            {
                // IsEnable follows the new value: true for a scenario, false for null, overwriting
                // any value set directly.
                if (null == value)
                    this.IsEnable = false;
                else
                    this.IsEnable = true;

                curScenario = value;
            }
        }
        /// <summary>
        /// Empty string when no scenario is set.
        /// </summary>
        public string ID { get { return null == curScenario ? string.Empty : curScenario.ID;} }
        public bool IsEnable { get; set; }

        public bool IsNextScenario
        {
            get 
            {
                if (null == curScenario || null == curScenario.next)
                {
                    return false;
                }
                return true;
            }
        }

        public Scenario Next { get { return null == curScenario? null : curScenario.next; } }
        
        public void CheckToNext()
        {
            this.Scenario = this.Next;
        }

        /// <summary>
        /// False with no scenario; otherwise true when CompareTo reports the two IDs equal.
        /// </summary>
        public bool CompareID(string ID)
        {
            if (null == curScenario)
                return false;

            return 0 == this.Scenario.ID.CompareTo(ID);
        }
	}
}
