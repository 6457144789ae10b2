/*
 * Serializable reward pair: an sp amount and a cash amount, both doubles.
 */
using System;

[Serializable]
public class ClickerReward
{
    public double sp;
    public double cash;
}
