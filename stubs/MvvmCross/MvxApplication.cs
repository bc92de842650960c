// Stand-in for MvvmCross (Cirrious.MvvmCross.ViewModels): the application, its start, the view
// models, their commands, and the loader that the platform's view dispatcher calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Cirrious.CrossCore;

namespace Cirrious.MvvmCross.ViewModels
{
    public class MvxApplication
    {
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// The concrete classes of the application's own assembly that have a public parameterless
        /// constructor.
        /// </summary>
        protected IEnumerable<Type> CreatableTypes()
        {
            return GetType().Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : MvxViewModel
        {
            Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
        }
    }

    public interface IMvxAppStart
    {
        void Start();
    }

    public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : MvxViewModel
    {
        public void Start()
        {
            Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(TViewModel), null));
        }
    }

    /// <summary>
    /// A view model to show, and the parameter that its Init takes.
    /// </summary>
    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, object parameter)
        {
            ViewModelType = viewModelType;
            Parameter = parameter;
        }

        public Type ViewModelType { get; private set; }
        public object Parameter { get; private set; }
    }

    /// <summary>
    /// Implemented by the platform: shows the view model of a request.
    /// </summary>
    public interface IMvxViewDispatcher
    {
        void ShowViewModel(MvxViewModelRequest request);
    }

    public static class MvxViewModelLoader
    {
        /// <summary>
        /// Creates the view model and hands the parameter, as it is, to the Init overload whose one
        /// parameter takes it. Start is left to the caller.
        /// </summary>
        public static MvxViewModel LoadViewModel(MvxViewModelRequest request)
        {
            var viewModel = (MvxViewModel)Activator.CreateInstance(request.ViewModelType);
            if (request.Parameter != null)
            {
                var init = request.ViewModelType.GetMethods().First(m => m.Name == "Init"
                    && m.GetParameters().Length == 1
                    && m.GetParameters()[0].ParameterType.IsInstanceOfType(request.Parameter));
                init.Invoke(viewModel, new[] { request.Parameter });
            }
            return viewModel;
        }
    }

    public abstract class MvxViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void Start()
        {
        }

        protected IMvxMainThreadDispatcher Dispatcher
        {
            get { return Mvx.Resolve<IMvxMainThreadDispatcher>(); }
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(((MemberExpression)property.Body).Member.Name));
        }

        protected void ShowViewModel<TViewModel>() where TViewModel : MvxViewModel
        {
            ShowViewModel<TViewModel>(null);
        }

        protected void ShowViewModel<TViewModel>(object parameter) where TViewModel : MvxViewModel
        {
            Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(TViewModel), parameter));
        }
    }

    public class MvxCommand : ICommand
    {
        private readonly Action execute;

        public MvxCommand(Action execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }

    public class MvxCommand<T> : ICommand
    {
        private readonly Action<T> execute;

        public MvxCommand(Action<T> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute((T)parameter);
        }
    }
}
