/*
 * Countdown and Visible forward every read and write to the ICountdownTimer in Visual, which must
 * be set first.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class CountdownTimerComponent : IComponent {
    public ICountdownTimer Visual;

    public int Countdown {
        get { return Visual.Countdown; }
        set { Visual.Countdown = value; }
    }

    public bool Visible {
        get { return Visual.Visible; }
        set { Visual.Visible = value; }
    }
}
