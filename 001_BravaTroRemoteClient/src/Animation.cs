/*
 * Moves and resizes a WinForms control from its current bounds to a target rectangle in equal
 * steps, driven by a Forms timer, then raises Finished. Start records the starting bounds and
 * creates the timer. Each tick re-reads TargetBounds, so Center and Fill targets follow the
 * parent's current size. Control, StepCount and Interval must be set before Start.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravaTro.RemoteClient
{
    public class Animation : System.ComponentModel.Component
    {
        private Timer timer;
        private Rectangle initialBounds;
        private Rectangle targetBounds;
        private int step;

        public Control Control { get; set; }
        public Rectangle TargetBounds
        {
            get 
            {
                if (Control == null)
                {
                    return targetBounds; 
                }
                switch (TargetLocation)
                {
                    case AnimationLocation.Custom:
                        return targetBounds;
                    case AnimationLocation.Center:
                        // Center gives a zero-size rectangle at the parent's midpoint, so the
                        // control shrinks to nothing there. Center and Fill both need a non-null
                        // Parent.
                        return new Rectangle(Control.Parent.Width / 2, Control.Parent.Height / 2,
                            0, 0);
                    case AnimationLocation.Fill:
                        return new Rectangle(0, 0, Control.Parent.Width, Control.Parent.Height);
                    default:
                        throw new NotSupportedException();
                }
            }
            set { targetBounds = value; }
        }
        public AnimationLocation TargetLocation { get; set; }

        public int StepCount { get; set; }
        public int Interval { get; set; }

        public event EventHandler Finished;

        public Animation()
        {
            // Custom is the default, so the value given to the TargetBounds setter is used until
            // TargetLocation changes.
            TargetLocation = AnimationLocation.Custom;
        }

        public void Start()
        {
            step = 0;
            initialBounds = new Rectangle(Control.Bounds.Location, Control.Bounds.Size);
            // An animation still running is stopped: only the new timer ticks.
            if (timer != null)
                timer.Dispose();
            timer = new Timer();
            timer.Interval = Interval;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
        }

        void timer_Tick(object sender, EventArgs e)
        {
            step++;
            // Integer linear interpolation, multiplying before dividing. With Left 0, target 100
            // and StepCount 4, step 1 gives 25, and step 4 lands exactly on 100. StepCount must be
            // above zero because it is the divisor.
            Control.Bounds = new Rectangle(
                initialBounds.Left + (TargetBounds.Left - initialBounds.Left)*step/StepCount,
                initialBounds.Top + (TargetBounds.Top - initialBounds.Top)*step/StepCount,
                initialBounds.Width + (TargetBounds.Width - initialBounds.Width)*step/StepCount,
                initialBounds.Height + (TargetBounds.Height - initialBounds.Height)*step/StepCount
            );
            if (step >= StepCount)
            {
                timer.Enabled = false;
                timer.Tick -= new EventHandler(timer_Tick);
                timer.Dispose();
                // Clearing the field tells Start that there is no running timer left to dispose.
                timer = null;
                if (Finished != null)
                {
                    Finished(this, EventArgs.Empty);
                }
            }
        }
    }
}
