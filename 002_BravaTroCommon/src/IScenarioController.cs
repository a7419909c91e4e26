using System.Collections.Generic;

namespace BravaTro.Common
{
    /// <summary>
    /// The codebehind of a scenario: conditions read its properties, Code steps and buttons call
    /// its methods. Its fields travel in Resume.xml through GetFields and SetFields.
    /// </summary>
    public interface IScenarioController
    {
        Scenario Scenario { get; set; }

        void GetFields(Dictionary<string, string> fields);

        void SetFields(Dictionary<string, string> fields);
    }
}
