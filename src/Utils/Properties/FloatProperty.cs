namespace Utils.Properties
{
    /// <summary>
    /// A named material float.
    /// </summary>
    [System.Serializable]
    public struct FloatProperty
    {
        public string Name;
        public float Value;
    }
}
