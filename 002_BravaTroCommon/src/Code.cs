/*
 * Turns a scripted action string into a reflected member of the scenario's controller and runs it
 * when the step executes. A string of the form name=value selects a property, and the constructor
 * parses the value once to int, bool or string. A plain name selects a method. Execute invokes a
 * method with arguments read from the step's XML node, chosen by the method name: SetText,
 * SetTimer, Print, or none. A property is instead set, and then the display is aborted and the
 * scenario moves on at once.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using BravaTro.Common.GUI;
using BravaTro.Common.Properties;

namespace BravaTro.Common {
  public class Code : Step
  {
    /// <summary>
    /// Value parsed from the text after '=' and written to the property on every Execute; it stays
    /// null for method actions.
    /// </summary>
    private object actionParam;
    /// <summary>
    /// Controller property named by the node's 'questions' attribute, whose string value lists
    /// question numbers as intervals; null when the attribute is empty or no such property exists.
    /// </summary>
    private PropertyInfo questionsProperty;
    private readonly MemberInfo action;
    /// <summary>
    /// Element for this step, read again on each GetText and Execute for the arguments passed to
    /// the method.
    /// </summary>
    private XmlNode node;

    public Code(Step parentStep, string condition, string name, bool? isBlocking, string action, XmlNode node)
      : base(parentStep, condition, name, isBlocking)
    {
      this.node = node;
      if (string.IsNullOrEmpty(action))
      {
        throw new ArgumentNullException("'action' can not be null or empty");
      }
      if (Scenario == null)
      {
        throw new ArgumentNullException("Scenario can not be null");
      }
      if (Scenario.Controller == null)
      {
        throw new ArgumentNullException("Scenario.Controller can not be null");
      }

      // Members are looked up on the runtime type of the controller, so the available actions
      // depend on which class the scenario instantiated.
      Type type = Scenario.Controller.GetType();

      if (action.Contains("="))
      {
        // 'action' contains a parameter
        string[] parts = action.Split('=');
        // With "Count=3", memberName is "Count" and param is "3".
        string memberName = parts[0];
        string param = parts[1];
        // Find either a method or a property
        this.action = type.GetProperty(memberName);
        if (this.action == null)
        {
          throw new NotImplementedException("The property '" + memberName + "' is not implemented in '" + type.Name + "')");
        }
        // Test the parameter type
        if (((PropertyInfo)this.action).PropertyType == typeof(int))
        {
          // int.Parse and bool.Parse throw on a malformed value, so a bad value fails while the
          // scenario is loading rather than when the step runs.
          this.actionParam = int.Parse(param);
        }
        else if (((PropertyInfo)this.action).PropertyType == typeof(bool))
        {
          this.actionParam = bool.Parse(param);
        }
        else if (((PropertyInfo)this.action).PropertyType == typeof(string))
        {
          this.actionParam = param;
        }
        else
        {
          throw new NotSupportedException("The property type " + ((PropertyInfo)this.action).PropertyType.Name + " is not supported by the 'action' attribute");
        }
      }
      else
      {
        // 'action' does not contain a '=', try to assign it as a method
        this.action = type.GetMethod(action);
        if (this.action == null)
        {
          throw new NotImplementedException("The method '" + action + "' is not implemented in '" + type.Name + "')");
        }
      }

      string questions = XmlHelper.GetAttribute(node, "questions", "");
      if (!string.IsNullOrEmpty(questions))
      {
        // GetProperty returns null for an unknown name; Execute then leaves indexText as read from
        // the node.
        questionsProperty = type.GetProperty(questions);
      }
    }

    public MemberInfo Action
    {
      get { return action; }
    }

    /// <summary>
    /// Returns the text a SetText action shows: the 'text' attribute, or the question resource at
    /// 'index' when that is positive; any other action gives an empty string.
    /// </summary>
    public override string GetText()
    {
      if (Action.Name == "SetText")
      {
        string text = XmlHelper.GetAttribute(node, "text", null);
        int index = XmlHelper.GetAttributeInt(node, "index", 0);
        if (index > 0)
        {
          text = ResourceHelper.Questions[index];
        }
        return text;
      }
      return "";
    }

    public override void Execute()
    {
      // Arguments are built per method name, so each of these controller methods must accept
      // exactly the argument list passed to it here.
      if (action is MethodInfo)
      {
        if (Action.Name == "SetText")
        {
          string text = XmlHelper.GetAttribute(node, "text", null);
          string indexText = XmlHelper.GetAttribute(node, "indexText", null);
          int index = XmlHelper.GetAttributeInt(node, "index", 0);
          // A positive index replaces the 'text' attribute with the question resource and, when a
          // questions property exists, also replaces indexText with the position.
          if (index > 0)
          {
            text = ResourceHelper.Questions[index];
            if (questionsProperty != null)
            {
              // indexText is a 1-based position within the expanded list. With questions
              // "1-3,7" and index 7 the list has four entries and the result is "4/4". An index
              // not in the list gives "0/4".
              List<string> questionIndices = ScenarioItem.ExpandInterval(questionsProperty.GetValue(Scenario.Controller, null) as string);
              indexText = (questionIndices.IndexOf(index.ToString()) + 1) + "/" + questionIndices.Count;
            }
          }
          (action as MethodInfo).Invoke(Scenario.Controller, new object[] { text, indexText });
        }
        else
        {
          if (Action.Name == "SetTimer")
          {
            // The 'time' attribute is required: int.Parse throws when it is absent or not numeric.
            int time = int.Parse(XmlHelper.GetAttribute(node, "time", null));
            (action as MethodInfo).Invoke(Scenario.Controller, new object[] { time });
          }
          else
          {
            if (Action.Name == "Print")
            {
              string file = XmlHelper.GetAttribute(node, "file", null);
              (action as MethodInfo).Invoke(Scenario.Controller, new object[] { file });
            }
            else
            {
              (action as MethodInfo).Invoke(Scenario.Controller, new object[] { });
            }
          }
        }
      }

      // Property actions abort the display and advance the scenario themselves; method actions do
      // not advance it here.
      if (action is PropertyInfo)
      {
        (action as PropertyInfo).SetValue(Scenario.Controller, actionParam, null);
        Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.Abort);
        Scenario.ExecuteNextStep();
      }
    }
  }
}
