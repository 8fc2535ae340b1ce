/*
 * Game-context holder for a single string Prefix.
 */
using Entitas;


[Game]
public class LoggerComponent : IComponent
{
    public string Prefix;
}
