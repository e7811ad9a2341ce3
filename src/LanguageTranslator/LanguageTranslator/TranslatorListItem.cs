using System.ComponentModel;

namespace LanguageTranslator;

/// <summary>
/// One row of the translator list. The loaders match Item between en-us.ini and the target file,
/// and Sector is written back as the section header. Only TranslatedMessage raises PropertyChanged,
/// so only its changes refresh bound controls.
/// </summary>
public class TranslatorListItem : INotifyPropertyChanged
{
    private string strTranslatedMessage;

    public string Item
    {
        get;
        set;
    }

    public string OriginalMessage
    {
        get;
        set;
    }

    public string TranslatedMessage
    {
        get
        {
            return strTranslatedMessage;
        }
        set
        {
            // Assigning an equal value returns early and raises no event.
            if (strTranslatedMessage == value)
                return;

            strTranslatedMessage = value;
            NotifyPropertyChanged("TranslatedMessage");
        }
    }

    public string Sector
    {
        get;
        set;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private void NotifyPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null)
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
}
