/*
 * Typed model for deserializing an ECB REST response with Newtonsoft.Json. dataSets hold series
 * keyed by a series-key string, and each series maps observation keys to lists of decimal values.
 * structure.dimensions.observation describes the observation dimension, whose values carry time
 * stamps. Every collection and string starts non-null, so a property absent from the JSON leaves
 * an empty value rather than null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZalnoMex.Objects.Ecb;

public class EcbReturnObject
{
    [JsonProperty("dataSets")]
    public List<EcbReturnObjectDataSet> DataSets { get; set; } = new();
    [JsonProperty("structure")]
    public EcbReturnStructure Structure { get; set; } = new();
}
public class EcbReturnObjectDataSet
{
    [JsonProperty("series")]
    public Dictionary<string, EcbReturnObjectObservations> Series { get; set; } = new();
}

public class EcbReturnObjectObservations
{
    /// <summary>
    /// JSON object keys are always strings, so observation keys stay strings here; each list holds
    /// that observation's numbers.
    /// </summary>
    [JsonProperty("observations")]
    public Dictionary<string, List<decimal>> Observations { get; set; } = new();
}

public class EcbReturnStructure
{
    [JsonProperty("dimensions")]
    public EcbReturnDimensions Dimensions { get; set; } = new();
}
public class EcbReturnDimensions
{
    [JsonProperty("observation")]
    public List<EcbReturnObservation> Observation { get; set; } = new();
}
public class EcbReturnObservation
{
    [JsonProperty("id")]
    public string Id { get; set; } = "";
    [JsonProperty("name")]
    public string Name { get; set; } = "";
    [JsonProperty("role")]
    public string Role { get; set; } = "";
    [JsonProperty("values")]
    public List<EcbReturnObservationValue> Values { get; set; } = new();
}
public class EcbReturnObservationValue
{
    /// <summary>
    /// Every field here is parsed as DateTimeOffset, so an id or name that is not a date string
    /// makes deserialization throw.
    /// </summary>
    [JsonProperty("id")]
    public DateTimeOffset Id { get; set; }
    [JsonProperty("name")]
    public DateTimeOffset Name { get; set; }
    [JsonProperty("start")]
    public DateTimeOffset Start { get; set; }
    [JsonProperty("end")]
    public DateTimeOffset End { get; set; }
}
