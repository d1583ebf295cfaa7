using CommunityToolkit.Mvvm.ComponentModel;
using SharedMauiLibrary.AppLogic.Models;

namespace SharedMauiLibrary.ViewModels.ElemantViewModels
{
    /// <summary>
    /// A car row of a loading being built or modified: one modification and how many of it.
    /// </summary>
    public partial class Vehicle : ObservableObject
    {
        public ModificationModel Modification { get; set; }

        public string DisplayName => Modification?.FullName;

        [ObservableProperty]
        private int count;

        public VehicleModel ToModel() => new VehicleModel
        {
            ModificationId = Modification.Id,
            Count = Count,
            FullName = DisplayName,
            Length = Modification.Length,
            Height = Modification.Height,
            Weight = Modification.Weight
        };
    }
}
