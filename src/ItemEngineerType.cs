public enum ItemEngineerType
{
    IE_Boulon,
    IE_Key
}
