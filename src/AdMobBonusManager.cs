/*
 * A BonusManager subclass with an empty body, so it inherits every base behaviour unchanged.
 */
using UnityEngine;

public class AdMobBonusManager : BonusManager
{
    
}
