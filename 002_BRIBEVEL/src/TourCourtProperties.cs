/*
 * Maps tour ids to court terrain properties: Awake turns the serialized pair list into a
 * dictionary, and lookups go through it.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class TourCourtProperties : ScriptableObject
{
    [System.Serializable]
    public struct TourCourtPair
    {
        public string tourId;
        public CourtTerrainProperties properties;
    }
    [SerializeField]
    private List<TourCourtPair> properties;

    private IDictionary<string, CourtTerrainProperties> mappedProperties;

    private void Awake()
    {
        mappedProperties = new Dictionary<string, CourtTerrainProperties>(properties.Count);
        foreach (var pair in properties)
        {
            // Dictionary.Add throws on a repeated tourId, so each id must appear once in the list.
            mappedProperties.Add(pair.tourId, pair.properties);
        }
    }

    public CourtTerrainProperties GetCourtTerrainProperties(string tourId)
    {
        // An id missing from the list throws KeyNotFoundException, and lookups need Awake to have
        // run first.
        return mappedProperties[tourId];
    }
}
