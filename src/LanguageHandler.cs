using UnityEngine;

/// <summary>
/// Callback that receives the newly chosen game language.
/// </summary>
public delegate void LanguageHandler(SystemLanguage language);
