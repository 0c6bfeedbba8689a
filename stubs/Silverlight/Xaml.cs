// Stand-in for the Silverlight 5 runtime (System.Windows.Markup): the run-time XAML loader.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    /// <summary>
    /// Parses XAML with LINQ to XML and builds the objects by reflection, resolving
    /// presentation-namespace tags to types in this assembly's listed namespaces and clr-namespace
    /// tags to any loaded assembly; unlike Silverlight's parser it has no markup extensions, so an
    /// attribute value such as {StaticResource X} reaches Convert as plain text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public static class XamlReader
    {
        public static object Load(string xaml) { return XamlLoader.Load(xaml, null); }
    }

    /// <summary>
    /// Builds objects from XAML: attributes set properties, Owner.Prop attributes call the static
    /// SetProp, an event attribute hooks the component's method of that name, Type.Prop elements set
    /// or fill that property, other children go to the [ContentProperty]; x:Name and x:Key register.
    /// </summary>
    static class XamlLoader
    {
        const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        const string XamlNs = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] DefaultNamespaces = { "System.Windows", "System.Windows.Controls", "System.Windows.Shapes",
            "System.Windows.Media", "System.Windows.Media.Animation", "System.Windows.Documents", "System.Windows.Media.Imaging" };

        internal static object Load(string xaml, object component)
        {
            XElement root = XElement.Parse(xaml);
            object obj = component ?? Activator.CreateInstance(ResolveType(root.Name));
            FrameworkElement fe = obj as FrameworkElement;
            if (fe != null)
                fe.NameScope = new System.Collections.Generic.Dictionary<string, object>();
            Fill(obj, root, component ?? obj, fe);
            return obj;
        }

        static Type ResolveType(XName name)
        {
            string ns = name.NamespaceName;
            Type type = null;
            if (ns == Presentation)
                type = DefaultNamespaces.Select(n => typeof(XamlLoader).Assembly.GetType(n + "." + name.LocalName)).FirstOrDefault(t => t != null);
            else if (ns.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                string clrName = ns.Substring(14).Split(';')[0] + "." + name.LocalName;
                type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(clrName)).FirstOrDefault(t => t != null);
            }
            if (type == null)
                throw new InvalidOperationException("Unknown XAML type " + name);
            return type;
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            PropertyInfo p = type.GetProperties().FirstOrDefault(q => q.Name == name);
            if (p == null)
                throw new InvalidOperationException(type.Name + " has no property " + name);
            return p;
        }

        static object Build(XElement element, object component, FrameworkElement scope)
        {
            object obj = Activator.CreateInstance(ResolveType(element.Name));
            Fill(obj, element, component, scope);
            return obj;
        }

        static void Fill(object obj, XElement element, object component, FrameworkElement scope)
        {
            foreach (XAttribute a in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = a.Name.LocalName;
                int dot = name.IndexOf('.');
                EventInfo ev = obj.GetType().GetEvent(name);
                if (a.Name.NamespaceName == XamlNs)
                {
                    if (name == "Name")
                    {
                        scope.NameScope[a.Value] = obj;
                        if (obj is FrameworkElement)
                            ((FrameworkElement)obj).Name = a.Value;
                    }
                }
                else if (dot > 0)
                {
                    Type owner = ResolveType(element.GetDefaultNamespace() + name.Substring(0, dot));
                    MethodInfo set = owner.GetMethod("Set" + name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static);
                    set.Invoke(null, new[] { obj, Convert(a.Value, set.GetParameters()[1].ParameterType, element) });
                }
                else if (ev != null)
                {
                    ev.AddEventHandler(obj, Delegate.CreateDelegate(ev.EventHandlerType, component, a.Value));
                }
                else
                {
                    PropertyInfo p = FindProperty(obj.GetType(), name);
                    p.SetValue(obj, Convert(a.Value, p.PropertyType, element));
                }
            }

            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                int dot = name.IndexOf('.');
                if (obj is ControlTemplate)
                    ((ControlTemplate)obj).Xaml = child.ToString();
                else if (dot > 0)
                {
                    PropertyInfo p = FindProperty(obj.GetType(), name.Substring(dot + 1));
                    object current = p.GetValue(obj);
                    if (current is IList || current is ResourceDictionary)
                        foreach (XElement item in child.Elements())
                            AddTo(current, item, component, scope);
                    else
                        p.SetValue(obj, Build(child.Elements().First(), component, scope));
                }
                else if (obj is ResourceDictionary)
                    AddTo(obj, child, component, scope);
                else
                {
                    ContentPropertyAttribute cpa = obj.GetType().GetCustomAttribute<ContentPropertyAttribute>(true);
                    PropertyInfo p = FindProperty(obj.GetType(), cpa.Name);
                    object current = p.GetValue(obj);
                    if (current is IList)
                        AddTo(current, child, component, scope);
                    else
                        p.SetValue(obj, Build(child, component, scope));
                }
            }
        }

        static void AddTo(object collection, XElement element, object component, FrameworkElement scope)
        {
            object item = Build(element, component, scope);
            ResourceDictionary rd = collection as ResourceDictionary;
            if (rd != null)
                rd.Add((string)element.Attribute(XName.Get("Key", XamlNs)) ?? (string)element.Attribute(XName.Get("Name", XamlNs)), item);
            else
                ((IList)collection).Add(item);
        }

        static object Convert(string s, Type t, XElement context)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            CultureInfo inv = CultureInfo.InvariantCulture;
            double[] n = s.Split(',', ' ', '*').Select(x => double.TryParse(x, NumberStyles.Float, inv, out double d) ? d : 0).ToArray();
            if (t == typeof(string) || t == typeof(object))
                return s;
            if (t.IsEnum)
                return Enum.Parse(t, s);
            if (t == typeof(double) || t == typeof(int) || t == typeof(bool))
                return System.Convert.ChangeType(s, t, inv);
            if (t == typeof(Thickness))
                return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
            if (t == typeof(CornerRadius))
                return new CornerRadius(n[0]);
            if (t == typeof(Point))
                return new Point(n[0], n[1]);
            if (t == typeof(Color))
                return ParseColor(s);
            if (t == typeof(Brush))
                return new SolidColorBrush(ParseColor(s));
            if (t == typeof(Duration))
                return new Duration(TimeSpan.Parse(s, inv));
            if (t == typeof(GridLength))
                return s == "Auto" ? GridLength.Auto : s.EndsWith("*", StringComparison.Ordinal)
                    ? new GridLength(s.Length == 1 ? 1 : n[0], GridUnitType.Star) : new GridLength(n[0], GridUnitType.Pixel);
            if (t == typeof(FontWeight))
                return typeof(FontWeights).GetProperty(s).GetValue(null);
            if (t == typeof(ImageSource))
                return new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
            if (t == typeof(PropertyPath))
                return new PropertyPath(s);
            if (t == typeof(Type))
            {
                int colon = s.IndexOf(':');
                XNamespace ns = colon < 0 ? context.GetDefaultNamespace() : context.GetNamespaceOfPrefix(s.Substring(0, colon));
                return ResolveType(ns + s.Substring(colon + 1));
            }
            throw new NotSupportedException("No XAML conversion to " + t.Name);
        }

        static Color ParseColor(string s)
        {
            if (!s.StartsWith("#", StringComparison.Ordinal))
                return (Color)typeof(Colors).GetProperty(s).GetValue(null);
            uint v = uint.Parse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            byte a = s.Length == 9 ? (byte)(v >> 24) : (byte)255;
            return Color.FromArgb(a, (byte)(v >> 16), (byte)(v >> 8), (byte)v);
        }
    }
}
