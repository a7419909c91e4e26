/*
 * Container step that only holds child steps and buttons; the scenario descends into its children
 * instead of running it.
 */
using System;

namespace BravaTro.Common {
  public class Group : Step
  {
    public Group(Step parentStep, string condition, string name)
      : base(parentStep, condition, name, null)
    { }

    public override void Execute()
    {
      throw new NotSupportedException("A Group can not be executed");
    }
  }
}
