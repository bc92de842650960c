/*
 * Registers every creatable type whose name ends in "Service" as a lazily created singleton behind
 * its interfaces, then makes CountryViewModel the first screen.
 */
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.ViewModels;
using VallaNia.TennisTicker.Core.ViewModels;

namespace VallaNia.TennisTicker.Core
{
    public class App
        : MvxApplication
    {
        public override void Initialize()
        {
            CreatableTypes()
            .EndingWith("Service")
            .AsInterfaces()
            .RegisterAsLazySingleton();
            RegisterAppStart<CountryViewModel>();
        }
    }
}
