/// <summary>
/// Time format setting of the preferences (CPreferencesDialog.m_TimeFormat); no value is named by the code.
/// </summary>
public enum TimeFormat
{
}
