/*
 * Holds the callback that receives an ad's outcome as an AdResult.
 */
using System;

public class AdOptions
{
    public Action<AdResult> resultCallback { get; set; }
}
