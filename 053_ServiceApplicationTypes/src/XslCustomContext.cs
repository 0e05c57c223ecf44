using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace ServiceApplication.Types;

/// <summary>
/// Класс контекста трансформации для работы с Xslt трансформациями
/// </summary>
internal class XslCustomContext : XsltContext
{
    public XslCustomContext() { }

    /// <summary>
    /// Without arguments mArguments stays null, so any $variable in an expression fails in
    /// Evaluate.
    /// </summary>
    public XslCustomContext(NameTable nt, XsltArgumentList args) : base(nt)
    {
        this.mArguments = args;
    }

    /// <summary>
    /// Разрешает функцию на основе имения функции и числа ткущих аргументов 
    /// </summary>
    /// <param name="prefix"></param>
    /// <param name="name"></param>
    /// <param name="ArgTypes"></param>
    /// <returns></returns>
    public override IXsltContextFunction ResolveFunction(string prefix, string name, XPathResultType[] ArgTypes)
    {
        // Only comma2point and asdouble are known; any other name returns null, which makes
        // expression compilation fail.
        XPathStringExtensionFunctions function = null;
        if (name == "comma2point")
        {
            // Both functions take exactly two arguments.
            function = new XPathStringExtensionFunctions(2, 2, XPathResultType.String, null, "comma2point");
        }
        if (name == "asdouble")
        {
            function = new XPathStringExtensionFunctions(2, 2, XPathResultType.Number, new XPathResultType[] { XPathResultType.Any }, "asdouble");
        }
        return function;
    }

    /// <summary>
    /// Необходимый overrиde
    /// </summary>
    /// <param name="baseUri"></param>
    /// <param name="nextbaseUri"></param>
    /// <returns></returns>
    public override int CompareDocument(string baseUri, string nextbaseUri)
    {
        return 0;
    }

    /// <summary>
    /// Определяет, сохраняются ли пробелы внутри данного узла
    /// Выполняется только в том случае, если атрибут xsl:strip-spaces
    /// не задает узел как лишенный пробелов.
    /// </summary>
    /// <param name="node">The node to test. </param>
    /// <returns>
    /// true, если пробельные узлы сохраняются внутри данного узла, или 
    /// false - если они удаляются.
    /// </returns>
    public override bool PreserveWhitespace(XPathNavigator node)
    {
        return false;
    }

    /// <summary>
    /// Разрешает внешнюю переменную, заданную префиксом и именем переменной.
    /// </summary>
    /// <param name="prefix"> Префикс переменной. </param>
    /// <param name="name"> Имя переменной. </param>
    /// <returns>
    /// Объект, реализующий интерфейс IXsltContextVariable, 
    /// представляющий данную переменную или null, 
    /// если указанная переменная не найдена.
    /// </returns>
    public override IXsltContextVariable ResolveVariable(string prefix, string name)
    {
        // Every variable name resolves, whatever it is; a missing parameter only shows up as null
        // when the variable is evaluated.
        return new XPathExtensionVariable(name);
    }

    /// <summary>
    /// Определяет имеет ли смысл сохранять пробелы
    /// Значение устанавливается в случае, когда атрибут xsl:strip-spaces
    /// не задает узел как лишенный пробелов.
    /// </summary>
    /// <value>
    /// true, если значения свойства PreserveWhitespace всегда равно true.
    /// false, если значения свойства PreserveWhitespace всегда равно false.
    /// </value>
    public override bool Whitespace
    {
        get { return true; }
    }

    private XsltArgumentList mArguments;
    /// <summary>
    /// Возвращает список аргументов для трансформации
    /// </summary>
    public XsltArgumentList ArgsList
    {
        get { return mArguments; }
    }

    /// <summary>
    /// Возвращает всех потомков по заданному XPath выражению
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    public static XPathNodeIterator GetIterator(XmlDocument doc, string path)
    {
        XPathNodeIterator iter = null;  // result value
        XPathNavigator nav = doc.CreateNavigator();
        XPathExpression exp = nav.Compile(path);
        // The context is built with the parameterless constructor, so expressions passed here
        // cannot use $variables.
        XslCustomContext context = new XslCustomContext();
        exp.SetContext(context);
        iter = nav.Select(exp);
        return iter;
    }

    /// <summary>
    /// Returns detached copies of the matches, owned by a scratch document, so changes to them
    /// never reach doc.
    /// </summary>
    public static XmlNode[] SelectNodes(XmlDocument doc, string path)
    {
        XPathNodeIterator iter = GetIterator(doc, path);
        List<XmlNode> result = new List<XmlNode>();
        XmlDocument tmp = new XmlDocument();
        tmp.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><data/>");
        while (iter.MoveNext())
        {
            // Elements are rebuilt by qualified name without a namespace URI, so namespace
            // bindings are not carried over.
            XmlNode nodeCopy = tmp.DocumentElement.AppendChild(tmp.CreateElement(iter.Current.Name));
            XPathNavigator nav = iter.Current.Clone();
            if (nav.MoveToFirstAttribute())
            {
                do
                {
                    string attName = nav.Name;
                    string attVal = nav.Value;
                    nodeCopy.Attributes.Append(tmp.CreateAttribute(attName)).Value = attVal;
                } while (nav.MoveToNextAttribute());
            }
            // Child content is copied as markup text. Attributes were copied separately because
            // InnerXml leaves them out.
            nodeCopy.InnerXml = iter.Current.InnerXml;

        }
        foreach (XmlNode node in tmp.DocumentElement.ChildNodes)
        {
            result.Add(node);
        }
        return result.ToArray();
    }
}

/// <summary>
/// Определяет описание переменной для конкретного 
/// контекста трансформации.
/// </summary>
internal class XPathExtensionVariable : IXsltContextVariable
{
    private string mVarName;

    public XPathExtensionVariable(string varName)
    {
        mVarName = varName;
    }
    /// <summary>
    /// Получает значение переменной, заданное контекстом
    /// </summary>
    /// <param name="xsltContext">Контекст трансформации.</param>
    /// <returns>Информация о переменной.</returns>
    public object Evaluate(XsltContext xsltContext)
    {
        XsltArgumentList ar = (xsltContext as XslCustomContext).ArgsList;
        return ar.GetParam(this.mVarName, null);
    }

    /// <summary>
    /// Получает значение, показывающее, является ли переменная локальной.
    /// </summary>
    /// <value>
    /// true, если переменная является локальной.false, если переменная не является локальной.
    /// </value>
    public bool IsLocal
    {
        get { return false; }
    }

    /// <summary>
    /// Получает значение, показывающее, является ли переменная параметром.
    /// </summary>
    /// <value>
    /// true, если переменная - параметр.
    /// false, если переменная не параметр.
    /// </value>
    public bool IsParam
    {
        get { return false; }
    }

    /// <summary>
    /// Получает тип, возвращаемый переменной.
    /// </summary>
    /// <value>
    /// Один из значений перечисления XPathResultType, 
    /// определяющий возвращаемый тип.
    /// </value>
    public XPathResultType VariableType
    {
        get { return XPathResultType.Any; }
    }
}

/// <summary>
/// Класс, определяющий внешнюю функцию для контекста трансформации
/// </summary>
internal class XPathStringExtensionFunctions : IXsltContextFunction
{
    private XPathResultType[] mArgTypes;
    private int mMinArgs;
    private int mMaxArgs;
    private XPathResultType mReturnType;
    private string mFunctionName;

    public XPathStringExtensionFunctions(int minArgs, int maxArgs,
        XPathResultType returnType, XPathResultType[] argTypes, string functionName)
    {
        this.mMinArgs = minArgs;
        this.mMaxArgs = maxArgs;
        this.mReturnType = returnType;
        this.mArgTypes = argTypes;
        this.mFunctionName = functionName;
    }

    /// <summary>
    /// Получает типы аргументов функции, объявленной объектом.
    /// </summary>
    /// <value>
    /// Список типов аргументов.
    /// </value>
    public XPathResultType[] ArgTypes
    {
        get { return mArgTypes; }
    }

    /// <summary>
    /// Вычисляет результат трансформации по заданному контексту
    /// </summary>
    /// <param name="xsltContext"></param>
    /// <param name="args"></param>
    /// <param name="docContext"></param>
    /// <returns></returns>
    public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
    {
        string inputString = null;
        double result = 0.0;



        if (mFunctionName == "comma2point")
        {
            // comma2point ignores its arguments and converts the typed value of the context node,
            // for example "1,5" becomes "1.5".
            inputString = Convert.ToString(docContext.TypedValue).Replace(',', '.');
            return inputString;
        }

        if (mFunctionName == "asdouble")
        {
            Type t = args[0].GetType();
            if (args[0] is string)
            {
                inputString = Convert.ToString(args[0]);
                // A ',' is taken as the decimal separator, like '.'; the number is converted with
                // the invariant culture.
                if (inputString.Contains(".") || inputString.Contains(",") || Double.TryParse(inputString, out result))
                {
                    result = Convert.ToDouble(inputString.Replace(',', '.'), CultureInfo.InvariantCulture);
                }
                else if (inputString.Contains("@"))
                {
                    // "@name" reads that attribute of the context node; a missing or empty
                    // attribute yields 0.
                    inputString = inputString.Replace("@", "");
                    inputString = docContext.GetAttribute(inputString, "");
                    if (inputString != "")
                    {
                        result = Convert.ToDouble(inputString.Replace(',', '.'), CultureInfo.InvariantCulture);
                    }
                }
            }

            // Non-string arguments and unrecognised strings return 0.0, not NaN.
            return result;
        }

        return null;
    }

    /// <summary>
    /// Получает максимально допустимое число аргументов  для данной функции.
    /// </summary>
    /// <value>
    /// Значение int, определяющее максимальное число аргументов.
    /// </value>
    public int Maxargs
    {
        get { return mMaxArgs; }
    }

    /// <summary>
    /// Получает минимально допустимое число аргументов  для данной функции.
    /// </summary>
    /// <value>
    /// Значение int, определяющее минимальное число аргументов.
    /// </value>
    public int Minargs
    {
        get { return mMinArgs; }
    }

    /// <summary>
    /// Получает тип данных, возвращаемых функцией.
    /// </summary>
    /// <value>
    /// Одно из значений XPathResultType,определяющее тип возвращаемого результата.
    /// </value>
    /// 
    public XPathResultType ReturnType
    {
        get { return mReturnType; }
    }
}
