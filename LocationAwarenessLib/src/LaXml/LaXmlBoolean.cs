namespace LocationAwareness.LaXml
{
    /// <summary>
    /// A yes/no setting as LPD files spell it.
    /// </summary>
    public enum LaXmlBoolean
    {
        False,
        True
    }
}
