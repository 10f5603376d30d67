#pragma warning disable 1591

namespace Bulkloader.My {
    using System.Linq;
    using System.Xml.Linq;
    using System.Collections.Generic;
    
    
    /// <summary>
    /// This class provides LINQ to XML support.
    /// The methods provided by this class are supposed to be used by VB compiler and 
    /// should not be called from the user code.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed partial class InternalXmlHelper {
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private InternalXmlHelper() {
        }
        
        /// <summary>
        /// Gets or sets the text content of the specified collection of XElement objects.
        /// </summary>
        public static string get_Value(System.Collections.Generic.IEnumerable<XElement> source) {
            foreach (XElement element in source) {
                return element.Value;
            }
            return null;
        }
        
        /// <summary>
        /// Sets the text content of all the XElement objects in the specified collection.
        /// </summary>
        public static void set_Value(System.Collections.Generic.IEnumerable<XElement> source, string value) {
            foreach (XElement element in source) {
                element.Value = value;
                break;
            }
        }
        
        /// <summary>
        /// Gets or sets the value of the specified attribute of the first XElement object
        /// in the specified collection.
        /// </summary>
        public static string get_AttributeValue(System.Collections.Generic.IEnumerable<XElement> source, XName name) {
            foreach (XElement element in source) {
                return ((string)(element.Attribute(name)));
            }
            return null;
        }
        
        /// <summary>
        /// Sets the value of the specified attribute of all the XElement objects in the specified collection.
        /// </summary>
        public static void set_AttributeValue(System.Collections.Generic.IEnumerable<XElement> source, XName name, string value) {
            foreach (XElement element in source) {
                element.SetAttributeValue(name, value);
                break;
            }
        }
        
        /// <summary>
        /// Gets or sets the value of the specified attribute of the specified XElement object.
        /// </summary>
        public static string get_AttributeValue(XElement source, XName name) {
            return ((string)(source.Attribute(name)));
        }
        
        /// <summary>
        /// Sets the value of the specified attribute of the specified XElement object.
        /// </summary>
        public static void set_AttributeValue(XElement source, XName name, string value) {
            source.SetAttributeValue(name, value);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static XAttribute CreateAttribute(XName name, object value) {
            if ((value == null)) {
                return null;
            }
            return new XAttribute(name, value);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static XAttribute CreateNamespaceAttribute(XName name, XNamespace ns) {
            XAttribute attribute = new XAttribute(name, ns.NamespaceName);
            attribute.AddAnnotation(ns);
            return attribute;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static object RemoveNamespaceAttributes(string[] inScopePrefixes, XNamespace[] inScopeNs, List<XAttribute> attributes, object obj) {
            if ((obj != null)) {
                XElement elem = (obj as XElement);
                if ((elem != null)) {
                    return InternalXmlHelper.RemoveNamespaceAttributes(inScopePrefixes, inScopeNs, attributes, elem);
                }
                System.Collections.IEnumerable enumerable = (obj as System.Collections.IEnumerable);
                if ((enumerable != null)) {
                    return InternalXmlHelper.RemoveNamespaceAttributes(inScopePrefixes, inScopeNs, attributes, enumerable);
                }
            }
            return obj;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static XElement RemoveNamespaceAttributes(string[] inScopePrefixes, XNamespace[] inScopeNs, List<XAttribute> attributes, XElement e) {
            if ((e != null)) {
                XAttribute a = e.FirstAttribute;
                while ((a != null)) {
                    // Fetch next node ahead-of-time to enable deleting a
                    XAttribute next = a.NextAttribute;
                    if (a.IsNamespaceDeclaration) {
                        XNamespace ns = a.Annotation<XNamespace>();
                        string prefix = a.Name.LocalName;
                        if ((ns != null)) {
                            // 1) First try to remove the namespace attribute if it is declared on the 
                            // current node and the current InScope namespaces does not declare the 
                            // same namespace (eg. true if the prefix is set to default and there is no
                            // default namespace)
                            if (((inScopePrefixes != null) 
                                        && (inScopeNs != null))) {
                                for (int i = 0; (i <= (inScopePrefixes.Length - 1)); i = (i + 1)) {
                                    string declPrefix = inScopePrefixes[i];
                                    XNamespace declNs = inScopeNs[i];
                                    if (prefix.Equals(declPrefix)) {
                                        if ((ns == declNs)) {
                                            a.Remove();
                                        }
                                        a = null;
                                        break;
                                    }
                                }
                            }
                            if ((a != null)) {
                                // 2) Next, try to remove the namespace attribute by checking whether
                                // it was duplicated on the parent node
                                if ((attributes != null)) {
                                    for (int i = 0; (i <= (attributes.Count - 1)); i = (i + 1)) {
                                        XAttribute parentAttribute = attributes[i];
                                        string parentLocalName = parentAttribute.Name.LocalName;
                                        XNamespace parentAttributeAnnotation = parentAttribute.Annotation<XNamespace>();
                                        if ((parentAttributeAnnotation != null)) {
                                            if (prefix.Equals(parentLocalName)) {
                                                bool removed = (ns == parentAttributeAnnotation);
                                                if (removed) {
                                                    a.Remove();
                                                }
                                                a = null;
                                                break;
                                            }
                                        }
                                    }
                                }
                                // 3) Finally if the namespaces declaration was not removed store the current 
                                // namespace attribute with the current node to check against child nodes.
                                if ((a != null)) {
                                    a.Remove();
                                    attributes.Add(a);
                                }
                            }
                        }
                    }
                    a = next;
                }
            }
            return e;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private sealed class RemoveNamespaceAttributesClosure {
            
            private readonly string[] m_inScopePrefixes;
            
            private readonly XNamespace[] m_inScopeNs;
            
            private readonly List<XAttribute> m_attributes;
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            internal RemoveNamespaceAttributesClosure(string[] inScopePrefixes, XNamespace[] inScopeNs, List<XAttribute> attributes) {
                this.m_inScopePrefixes = inScopePrefixes;
                this.m_inScopeNs = inScopeNs;
                this.m_attributes = attributes;
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            internal XElement ProcessXElement(XElement elem) {
                return InternalXmlHelper.RemoveNamespaceAttributes(this.m_inScopePrefixes, this.m_inScopeNs, this.m_attributes, elem);
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            internal object ProcessObject(object obj) {
                XElement elem = (obj as XElement);
                if ((elem != null)) {
                    return InternalXmlHelper.RemoveNamespaceAttributes(this.m_inScopePrefixes, this.m_inScopeNs, this.m_attributes, elem);
                }
                return obj;
            }
        }
    }
}

#pragma warning restore 1591
