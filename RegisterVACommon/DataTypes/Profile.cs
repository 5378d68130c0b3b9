/*
 * Holds a company profile's name, company path and common-files path, and raises PropertyChanged
 * with the property's name each time one of the setters runs.
 */
using System.ComponentModel;

namespace RegisterVACommon.DataTypes
{
  public class Profile : INotifyPropertyChanged
  {
    private string companyPath;
    private string commonFiles;
    private string name;

    /// <summary>
    /// A new profile starts with empty paths instead of null and with a fixed default name.
    /// </summary>
    public Profile()
    {
      companyPath = string.Empty;
      name = "Nytt företag";
      commonFiles = string.Empty;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public string CompanyPath
    {
      get
      {
        return companyPath;
      }

      set
      {
        // The event is raised even when the new value equals the old one.
        companyPath = value;
        FirePropertyChanged("CompanyPath");
      }
    }

    public string CommonFiles
    {
      get
      {
        return commonFiles;
      }

      set
      {
        commonFiles = value;
        FirePropertyChanged("CommonFiles");
      }
    }

    public string Name
    {
      get
      {
        return name;
      }

      set
      {
        name = value;
        FirePropertyChanged("Name");
      }
    }

    protected void FirePropertyChanged(string propertyName)
    {
      // With no subscribers the event is null, so nothing is raised.
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
