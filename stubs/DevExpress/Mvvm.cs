// Stand-in for DevExpress.Mvvm: BindableBase (property change notification) and DelegateCommand,
// written on INotifyPropertyChanged and ICommand.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
	public abstract class BindableBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(storage, value))
				return false;
			storage = value;
			RaisePropertyChanged(propertyName);
			return true;
		}

		protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> expression)
		{
			return SetProperty(ref storage, value, GetPropertyName(expression));
		}

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected void RaisePropertyChanged<T>(Expression<Func<T>> expression)
		{
			RaisePropertyChanged(GetPropertyName(expression));
		}

		protected void RaisePropertiesChanged(params string[] propertyNames)
		{
			foreach (var name in propertyNames)
				RaisePropertyChanged(name);
		}

		public static string GetPropertyName<T>(Expression<Func<T>> expression)
		{
			var body = expression.Body as MemberExpression;
			if (body == null)
				throw new ArgumentException("The expression must name a property.", nameof(expression));
			return body.Member.Name;
		}
	}

	public class DelegateCommand : ICommand
	{
		private readonly Action _execute;
		private readonly Func<bool> _canExecute;

		public DelegateCommand(Action execute) : this(execute, null)
		{
		}

		public DelegateCommand(Action execute, Func<bool> canExecute)
		{
			_execute = execute ?? throw new ArgumentNullException(nameof(execute));
			_canExecute = canExecute;
		}

		public event EventHandler CanExecuteChanged
		{
			// This command has no RaiseCanExecuteChanged, unlike DevExpress's DelegateCommand, so
			// CanExecute is asked again only when WPF's CommandManager suggests a requery.
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public bool CanExecute(object parameter)
		{
			return _canExecute == null || _canExecute();
		}

		public void Execute(object parameter)
		{
			if (CanExecute(parameter))
				_execute();
		}
	}
}

namespace DevExpress.Mvvm.Native
{
	public static class LinqExtensions
	{
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (var item in source)
				action(item);
		}
	}
}
