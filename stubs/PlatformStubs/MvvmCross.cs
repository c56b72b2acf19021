// Stand-in for MvvmCross, the MVVM framework and host the app core runs in on a phone: the IoC
// container (Mvx), the application's service registration, view models and commands, and the part of
// the phone's host that shows view models (MvxPresenter keeps the list of open screens).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace MvvmCross.Platform
{
    public static class Mvx
    {
        static readonly Dictionary<Type, Lazy<object>> registry = new Dictionary<Type, Lazy<object>>();

        public static void RegisterSingleton<T>(T instance) => Register(typeof(T), new Lazy<object>(() => instance));

        public static void RegisterSingleton<T>(Func<T> factory) => Register(typeof(T), new Lazy<object>(() => factory()));

        internal static void Register(Type type, Lazy<object> instance)
        {
            lock (registry) registry[type] = instance;
        }

        public static T Resolve<T>() => (T)Resolve(typeof(T));

        /// <summary>
        /// An unregistered type throws InvalidOperationException in this stub, where MvvmCross
        /// throws its own MvxIoCResolveException.
        /// </summary>
        public static object Resolve(Type type)
        {
            Lazy<object> instance;
            lock (registry)
                if (!registry.TryGetValue(type, out instance))
                    throw new InvalidOperationException("Nothing is registered as " + type.FullName);
            return instance.Value;
        }

        /// <summary>
        /// Builds a class through its public constructor, each parameter resolved from what is registered.
        /// </summary>
        public static object IocConstruct(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }
}

namespace MvvmCross.Platform.IoC
{
    public class MvxTypeRegistration
    {
        public Type Implementation { get; set; }
        public Type[] Services { get; set; }
    }

    public static class MvxTypeExtensions
    {
        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string ending) =>
            types.Where(t => t.Name.EndsWith(ending, StringComparison.Ordinal));

        public static IEnumerable<MvxTypeRegistration> AsInterfaces(this IEnumerable<Type> types) =>
            types.Select(t => new MvxTypeRegistration { Implementation = t, Services = t.GetInterfaces() });

        /// <summary>
        /// One instance per class, built when first resolved under any of its interfaces.
        /// </summary>
        public static void RegisterAsLazySingleton(this IEnumerable<MvxTypeRegistration> registrations)
        {
            foreach (var registration in registrations.ToList())
            {
                var implementation = registration.Implementation;
                var instance = new Lazy<object>(() => Mvx.IocConstruct(implementation));
                foreach (var service in registration.Services)
                    Mvx.Register(service, instance);
            }
        }
    }
}

namespace MvvmCross.Platform.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}

namespace MvvmCross.Core.ViewModels
{
    public abstract class MvxApplication
    {
        /// <summary>
        /// The non-abstract classes of the application's own assembly.
        /// </summary>
        protected IEnumerable<Type> CreatableTypes() =>
            GetType().Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract);
    }

    public interface IMvxAppStart
    {
        void Start();
    }

    public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : MvxViewModel
    {
        public void Start() => MvxPresenter.Show(typeof(TViewModel), null);
    }

    public class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body as UnaryExpression;
            var member = (MemberExpression)(body != null ? body.Operand : property.Body);
            // The event fires at once on the calling thread here, whereas MvvmCross by default
            // hands it to the UI thread through its main-thread dispatcher.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(member.Member.Name));
        }
    }

    public class MvxViewModel : MvxNotifyPropertyChanged
    {
        public virtual void Start()
        { }

        protected void ShowViewModel<TViewModel>(object parameters = null) where TViewModel : MvxViewModel =>
            MvxPresenter.Show(typeof(TViewModel), parameters);

        protected void ShowViewModel(Type viewModelType) => MvxPresenter.Show(viewModelType, null);

        protected void Close(MvxViewModel viewModel) => MvxPresenter.Close(viewModel);
    }

    /// <summary>
    /// What a phone's host and views do with a view model that is shown: build it, call its Init
    /// methods and Start, and put it on top of the open screens. A screen shown while another is being
    /// set up follows it, as the phone navigates once the current screen is up.
    /// </summary>
    public static class MvxPresenter
    {
        static readonly object gate = new object();
        static readonly List<MvxViewModel> screens = new List<MvxViewModel>();
        [ThreadStatic] static Queue<KeyValuePair<Type, object>> pending;

        public static List<MvxViewModel> Screens
        {
            get { lock (gate) return screens.ToList(); }
        }

        public static MvxViewModel Top
        {
            get { lock (gate) return screens.LastOrDefault(); }
        }

        public static void Clear()
        {
            lock (gate) screens.Clear();
        }

        public static void Show(Type viewModelType, object parameters)
        {
            lock (gate)
            {
                if (pending != null)
                {
                    pending.Enqueue(new KeyValuePair<Type, object>(viewModelType, parameters));
                    return;
                }
                pending = new Queue<KeyValuePair<Type, object>>();
                pending.Enqueue(new KeyValuePair<Type, object>(viewModelType, parameters));
                try
                {
                    while (pending.Count > 0)
                    {
                        var request = pending.Dequeue();
                        var viewModel = (MvxViewModel)Mvx.IocConstruct(request.Key);
                        foreach (var init in request.Key.GetMethods().Where(m => m.Name == "Init").OrderBy(m => m.GetParameters().Length))
                            init.Invoke(viewModel, init.GetParameters().Select(p => Argument(p, init, request.Value)).ToArray());
                        viewModel.Start();
                        screens.Add(viewModel);
                    }
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                finally
                {
                    pending = null;
                }
            }
        }

        public static void Close(MvxViewModel viewModel)
        {
            lock (gate) screens.Remove(viewModel);
        }

        static object Argument(ParameterInfo parameter, MethodInfo init, object parameters)
        {
            var type = parameter.ParameterType;
            if (parameters != null && init.GetParameters().Length == 1 && type.IsInstanceOfType(parameters))
                return parameters;
            var property = parameters?.GetType().GetProperties()
                .FirstOrDefault(p => string.Equals(p.Name, parameter.Name, StringComparison.OrdinalIgnoreCase));
            if (property != null)
            {
                var value = property.GetValue(parameters);
                if (value == null || type.IsInstanceOfType(value))
                    return value;
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(string))
                return "";
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }

    public interface IMvxCommand : ICommand
    { }

    public class MvxCommand : IMvxCommand
    {
        readonly Action execute;

        public MvxCommand(Action execute)
        {
            this.execute = execute;
        }

        /// <summary>
        /// Nothing in this stub raises CanExecuteChanged, in MvxCommand or MvxCommand&lt;T&gt;, and
        /// there is no RaiseCanExecuteChanged, which MvvmCross's commands have.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute();
    }

    public class MvxCommand<T> : IMvxCommand
    {
        readonly Action<T> execute;

        public MvxCommand(Action<T> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute((T)parameter);
    }
}
