/*
 * Container built for a For element, holding its children unrolled once per loop value; it cannot
 * be executed itself.
 */
using System;

namespace BravaTro.Common {
  public class Iteration : Step
  {
    public Iteration(Step parentStep, string condition, string name)
      : base(parentStep, condition, name, null)
    { }

    public override void Execute()
    {
      throw new NotSupportedException("An Iteration can not be executed");
    }
  }
}
