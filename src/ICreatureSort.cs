/*
 * Creature comparer type that adds nothing to IComparer<Creature>.
 */
using System.Collections.Generic;

public interface ICreatureSort : IComparer<Creature>
{
}
