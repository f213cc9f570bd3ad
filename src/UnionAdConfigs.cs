/*
 * Groups three compile-time string constants for ad-related app configuration.
 */
using UnityEngine;

public class UnionAdConfigs
{
    public const string td_id = "YOUR_TD_ID";
    public const string app_key = "YOUR_APP_KEY";
    public const string app_id = "YOUR_APP_ID";
}
