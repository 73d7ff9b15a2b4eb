/*
 * Interface for a filter that takes samples through push, returns a value from get and restarts
 * from a value through reset.
 */
using UnityEngine;

public interface Filter
{
    void push(double datum);
    double get();
    void reset(double init);
}
