/*
 * Serializable pairing of a case id with an integer limit.
 */
using System;

[Serializable]
public class GunLockInfo
{
    public int CaseId;

    public int Limit;
}
