/*
 * Ends a local match given integer scores keyed by short ids.
 */
using System.Collections.Generic;

public interface ILocalMatchEnder
{
    void EndLocalMatch(Dictionary<short, int> scores);
}
