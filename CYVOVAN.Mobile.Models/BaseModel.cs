using System.ComponentModel;

namespace CYVOVAN.Mobile.Models
{
    /// <summary>
    /// Models base.
    /// </summary>
    public class BaseModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Executa quando a propriedade é alterada.
        /// </summary>        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Executado quando a propriedade é alterada.
        /// </summary>
        /// <param name="sender">Model</param>
        /// <param name="propertyName">Nome da propriedade alterada.</param>
        protected void onPropertyChanged(object sender, string propertyName)
        {
            // PropertyChanged is null while no screen has subscribed, so raising it unchecked
            // would throw. The caller supplies the sender, which need not be this model.
            if (PropertyChanged != null)
                PropertyChanged(sender, new PropertyChangedEventArgs(propertyName));
        }
    }
}
