/// <summary>
/// Date format setting of the preferences (CPreferencesDialog.m_DateFormat); no value is named by the code.
/// </summary>
public enum DateFormat
{
}
