// Stand-in for Xamarin.Forms.Xaml: markup extension interfaces, XAML attributes and the parse exception.
using System;

namespace Xamarin.Forms.Xaml
{
    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IMarkupExtension<out T> : IMarkupExtension
    {
        new T ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IProvideValueTarget
    {
        object TargetObject { get; }
        object TargetProperty { get; }
    }

    [Flags]
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) => XamlCompilationOptions = xamlCompilationOptions;
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath = "") => FilePath = filePath;
        public string FilePath { get; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    sealed class XamlServiceProvider : IServiceProvider, IProvideValueTarget
    {
        public XamlServiceProvider(object target, object property) { TargetObject = target; TargetProperty = property; }
        public object TargetObject { get; }
        public object TargetProperty { get; }
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
    }
}
