/// <summary>
/// Lists the two language choices, Chinese and English; Chinese is the zero value.
/// </summary>
public enum LanguageType
{
    Chinese,
    English
}
