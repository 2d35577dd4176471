/*
 * Connects Windows Forms controls to view model properties through reflection, storing each
 * unsubscription as an action so that Clear can detach them all. Every binding method funnels into
 * Add, which listens to the model's PropertyChanged for one property name and runs an update at
 * once and on each matching change. AddBinding also adds the reverse path from the control's
 * [Property]Changed event, with a shared busy flag so a write in one direction doesn't bounce
 * back. A static weak table records which model property each control was bound to, readable
 * without the instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Binds controls to a view model's properties; Clear undoes every binding made here.
    /// </summary>
    public class ControlBindings
    {
        /// <summary>
        /// Weak keys let a control be collected without an explicit removal; each entry holds the
        /// model property name.
        /// </summary>
        private static readonly ConditionalWeakTable<object, string> BoundProperties = new ConditionalWeakTable<object, string>();

        private readonly List<Action> _removers = new List<Action>();

        /// <summary>The model property that AddBinding bound the control to, or null.</summary>
        public static string GetBoundPropertyName(object control) =>
            BoundProperties.TryGetValue(control, out var name) ? name : null;

        /// <summary>
        /// Two-way: the model's value goes to the control now and on each change of it; the
        /// control's value, converted to the property's type, goes back on its [Property]Changed event.
        /// </summary>
        public ControlBindings AddBinding<TControl, TValue, TModel, TSource>(TControl control, Expression<Func<TControl, TValue>> target,
            TModel model, Expression<Func<TModel, TSource>> source) where TModel : INotifyPropertyChanged
        {
            var targetProperty = GetProperty(target);
            var sourceProperty = GetProperty(source);
            // Precondition: TControl needs a public event named after the target property, such as
            // TextChanged for x => x.Text.
            var changed = typeof(TControl).GetEvent(targetProperty.Name + "Changed");
            var busy = false;
            // Pushing the model's value into the control fires the control's Changed event; the
            // busy flag makes that pull return without writing back to the model, and the reverse
            // holds too.
            Action<Action> once = update =>
            {
                if (busy)
                    return;
                busy = true;
                try
                {
                    update();
                }
                finally
                {
                    busy = false;
                }
            };
            EventHandler pull = (sender, e) =>
                once(() => sourceProperty.SetValue(model, ConvertTo(targetProperty.GetValue(control), sourceProperty.PropertyType)));

            changed.AddEventHandler(control, pull);
            // ConditionalWeakTable.Add throws on an existing key, so a control bound again first
            // drops its old name.
            BoundProperties.Remove(control);
            BoundProperties.Add(control, sourceProperty.Name);
            _removers.Add(() =>
            {
                changed.RemoveEventHandler(control, pull);
                BoundProperties.Remove(control);
            });

            // Add runs this update at once, so the control shows the model's value as soon as the
            // binding is made.
            return Add(model, sourceProperty.Name,
                () => once(() => targetProperty.SetValue(control, ConvertTo(sourceProperty.GetValue(model), targetProperty.PropertyType))));
        }

        /// <summary>The converted model value goes to the control now and on each change of it.</summary>
        public ControlBindings AddOneWayBinding<TControl, TValue, TModel, TSource>(TControl control, Expression<Func<TControl, TValue>> target,
            TModel model, Expression<Func<TModel, TSource>> source, Func<TSource, TValue> converter) where TModel : INotifyPropertyChanged
        {
            var targetProperty = GetProperty(target);
            var read = source.Compile();

            // The source lambda is compiled once here and then only invoked on each change.
            return Add(model, GetProperty(source).Name, () => targetProperty.SetValue(control, converter(read(model))));
        }

        /// <summary>A click executes the command; Enabled follows CanExecute.</summary>
        public ControlBindings AddCommandBinding(Control control, ICommand command)
        {
            EventHandler click = (sender, e) =>
            {
                // CanExecute is checked again at click time, since state may have changed after
                // Enabled was last set.
                if (command.CanExecute())
                    command.Execute();
            };
            EventHandler update = (sender, e) => control.Enabled = command.CanExecute();

            control.Click += click;
            command.CanExecuteChanged += update;
            // Sets Enabled right away instead of waiting for the first CanExecuteChanged.
            update(command, EventArgs.Empty);
            _removers.Add(() =>
            {
                control.Click -= click;
                command.CanExecuteChanged -= update;
            });

            return this;
        }

        /// <summary>Runs the action now and again whenever the property changes.</summary>
        public ControlBindings AddActionBinding<TView, TModel, TSource>(TView view, TModel model, Expression<Func<TModel, TSource>> source,
            Action<TView, TModel> action) where TModel : INotifyPropertyChanged =>
            Add(model, GetProperty(source).Name, () => action(view, model));

        public void Clear()
        {
            // Removers run in registration order; once the list is cleared, a second Clear does
            // nothing and the instance can bind again.
            foreach (var remove in _removers)
                remove();
            _removers.Clear();
        }

        private ControlBindings Add(INotifyPropertyChanged model, string propertyName, Action update)
        {
            PropertyChangedEventHandler handler = (sender, e) =>
            {
                // A null or empty name means every property changed, so it also triggers the
                // update.
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == propertyName)
                    update();
            };

            model.PropertyChanged += handler;
            _removers.Add(() => model.PropertyChanged -= handler);
            update();

            return this;
        }

        /// <summary>
        /// Precondition: the lambda body must be a direct property access; anything else, such as a
        /// boxing conversion, makes the cast throw.
        /// </summary>
        private static PropertyInfo GetProperty(LambdaExpression expression) =>
            (PropertyInfo)((MemberExpression)expression.Body).Member;

        /// <summary>Text that doesn't convert, such as a port typed as "abc", becomes the type's default.</summary>
        private static object ConvertTo(object value, Type type)
        {
            // A value already of the target type passes through untouched; otherwise the text
            // "8080" for an int property becomes 8080 through Int32Converter in the current
            // culture.
            if (type.IsInstanceOfType(value))
                return value;

            try
            {
                return value == null ? null : TypeDescriptor.GetConverter(type).ConvertFrom(null, CultureInfo.CurrentCulture, value);
            }
            catch (Exception)
            {
                // Value types get their default, such as 0 for int; reference types get null.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
        }
    }
}
