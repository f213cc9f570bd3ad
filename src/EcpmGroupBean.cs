using System;
using System.Collections.Generic;

/// <summary>
/// Tier config of one ad type; lists are indexed by 1-based level, tiers ordered high to low.
/// </summary>
[Serializable]
public class EcpmGroupBean
{
    public List<Level> levels;
    public List<int> start_ecpm;
    public List<UpLayer> up_layers;
    public List<int> down_layer;
    public List<StepTime> step_times;
}

[Serializable]
public class Level
{
    public List<int> level;
}

[Serializable]
public class UpLayer
{
    public List<Layer> up_layer;
}

/// <summary>
/// [request count limit, steps up]
/// </summary>
[Serializable]
public class Layer
{
    public List<int> layer;
}

/// <summary>
/// [seconds, steps up]
/// </summary>
[Serializable]
public class StepTime
{
    public List<int> step_time;
}
