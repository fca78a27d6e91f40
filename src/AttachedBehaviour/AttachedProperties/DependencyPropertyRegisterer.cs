namespace Enterprise.Ui.Mmc.Common.AttachedBehaviour.AttachedProperties
{
    using System;
    using System.Windows;

    /// <summary>
    /// Registers a dependency property of type TValue owned by TOwner, with typed callbacks.
    /// </summary>
    /// <typeparam name="TValue">The property's value type.</typeparam>
    /// <typeparam name="TOwner">The type that owns the property.</typeparam>
    public sealed class DependencyPropertyRegisterer<TValue, TOwner>
        where TOwner : DependencyObject
    {
        private readonly string _name;

        /// <summary>
        /// Initializes a new instance of the <see cref="DependencyPropertyRegisterer{TValue, TOwner}"/> class.
        /// </summary>
        /// <param name="name">The property name.</param>
        public DependencyPropertyRegisterer(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Gets or sets the default value; default(TValue) when unset.
        /// </summary>
        public TValue DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the action called with the owner, the old and the new value on every change.
        /// </summary>
        public Action<TOwner, TValue, TValue> OnValueChanged { get; set; }

        /// <summary>
        /// Gets or sets the check that a value must pass to be stored.
        /// </summary>
        public Func<TValue, bool> ValueValidator { get; set; }

        /// <summary>
        /// Registers the property.
        /// </summary>
        /// <returns>The registered property.</returns>
        public DependencyProperty Register()
        {
            return DependencyProperty.Register(_name, typeof(TValue), typeof(TOwner), CreateMetadata(), CreateValidateCallback());
        }

        /// <summary>
        /// Registers the property as read-only.
        /// </summary>
        /// <returns>The key that sets the property.</returns>
        public DependencyPropertyKey RegisterReadOnly()
        {
            return DependencyProperty.RegisterReadOnly(_name, typeof(TValue), typeof(TOwner), CreateMetadata(), CreateValidateCallback());
        }

        private PropertyMetadata CreateMetadata()
        {
            var onValueChanged = OnValueChanged;
            if (onValueChanged == null)
            {
                return new PropertyMetadata(DefaultValue);
            }

            return new PropertyMetadata(
                DefaultValue,
                (owner, args) => onValueChanged((TOwner)owner, (TValue)args.OldValue, (TValue)args.NewValue));
        }

        private ValidateValueCallback CreateValidateCallback()
        {
            var valueValidator = ValueValidator;
            if (valueValidator == null)
            {
                return null;
            }

            return value => valueValidator((TValue)value);
        }
    }
}
