/*
 * Subclass of Entitas Systems whose constructors add no behaviour.
 */
using Entitas;

public class Feature : Systems
{
    public Feature(string name)
    {
    }

    public Feature()
    {
    }
}
