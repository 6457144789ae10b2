/*
 * Declares no members, so it behaves exactly as BonusManager.
 */
using UnityEngine;

public class UnityAdBonusManager : BonusManager {

}
