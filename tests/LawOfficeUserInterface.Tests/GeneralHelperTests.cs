/*
 * Tests the general extension helpers on small fixture types. They cover attribute default values,
 * tree traversal, list cloning and copying into derived types, XElement fallbacks, emptiness
 * checks, indexed iteration and delimiter joins. Each test builds its own objects, so no state is
 * shared between tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using LawOfficeUserInterface;
using LawOfficeUserInterface.Templates;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class GeneralHelperTests
    {
        /// <summary>
        /// Fixture for the default-value helpers. Prazo, Uf and Linhas carry DefaultValue
        /// attributes. Livre has none, so the tests can check that a reset leaves it alone.
        /// </summary>
        public class Opcoes
        {
            [DefaultValue(30)] public int Prazo { get; set; }
            [DefaultValue("SP")] public string Uf { get; set; }
            [DefaultValue(10)] public int Linhas { get; set; }
            [DefaultValue(2)] public int Versao { get; private set; }
            public string Livre { get; set; }
        }

        public class Pessoa : ICloneable
        {
            public string Nome { get; set; }
            public int Idade { get; set; }
            public object Clone() { return new Pessoa { Nome = Nome, Idade = Idade }; }
        }

        /// <summary>
        /// Derives from Pessoa, so ToDerived can copy the inherited Nome and Idade while an
        /// after-step fills Codigo.
        /// </summary>
        public class Cliente : Pessoa
        {
            public string Codigo { get; set; }
        }

        /// <summary>
        /// Tree node for Traverse. Filho creates a child, sets its Parent, appends it to Children
        /// and returns it, so calls chain down to grandchildren.
        /// </summary>
        public class No : IHierarchical<No>
        {
            public string Nome;
            public No Parent { get; set; }
            public List<No> Children { get; } = new List<No>();
            public No Filho(string nome) { var f = new No { Nome = nome, Parent = this }; Children.Add(f); return f; }
        }

        [Fact]
        public void GeneralHelpersServeTheCallers()
        {
            var opcoes = new Opcoes { Livre = "x" };
            // Only the attributed properties are filled: Prazo becomes 30 and Uf becomes "SP",
            // while Livre keeps "x".
            opcoes.ApplyDefaultValues();
            Assert.Equal(30, opcoes.Prazo);
            Assert.Equal("SP", opcoes.Uf);
            opcoes.Prazo = 5;
            // The reset puts Prazo back from 5 to 30 and still leaves Livre untouched.
            opcoes.ResetDefaultValues();
            Assert.Equal(30, opcoes.Prazo);
            Assert.Equal("x", opcoes.Livre);
            var outras = new Opcoes { Linhas = 50 }; // Linhas was at its default in the first object reset
            // A second instance must also come back from 50 to 10, so the reset has to act on each
            // object it is given.
            outras.ResetDefaultValues();
            Assert.Equal(10, outras.Linhas);

            var raiz = new No { Nome = "raiz" };
            raiz.Filho("a").Filho("a1");
            raiz.Filho("b");
            // The order raiz;a;b;a1 shows that nodes come level by level. The root comes first,
            // then its children a and b, then the grandchild a1.
            Assert.Equal("raiz;a;b;a1", new[] { raiz }.Traverse(n => true).Select(n => n.Nome).ToString(';'));

            IList<Pessoa> pessoas = new List<Pessoa> { new Pessoa { Nome = "Ana", Idade = 40 } };
            pessoas.Clone()[0].Nome = "Bia";
            // With no arguments, ToDerived copies both Nome and Idade into new Cliente instances.
            var clientes = pessoas.ToDerived<Pessoa, Cliente>().ToList();
            Assert.Equal("Ana", clientes[0].Nome);
            Assert.Equal(40, clientes[0].Idade);

            // The text "12" is parsed as an int, so the default 7 is not used.
            Assert.Equal(12, new XElement("n", "12").DefaultIfEmptyOrNull(7));

            // ArrayList.Sort takes a non-generic comparer. After sorting, the Data field (DT)
            // comes before Nome (NM).
            var campos = new ArrayList { new FilterField("Nome", "NM", typeof(string)), new FilterField("Data", "DT", typeof(DateTime)) };
            campos.Sort(new FilterField.ComparerByFieldName());
            Assert.Equal(new[] { "DT", "NM" }, campos.Cast<FilterField>().Select(f => f.FieldKey));
        }

        [Fact]
        public void NotEmptyLooksInsideCollections()
        {
            var valores = new object[] { null, "", "x", 0, new List<int>(), new List<int> { 1 }, new int[0], new Dictionary<int, int> { { 1, 1 } } };
            // Collections are judged by their element count. Empty List and array give false; the
            // one-item list and dictionary give true. The number 0 counts as not empty, while null
            // and "" do not.
            Assert.Equal(new[] { false, false, true, true, false, true, false, true }, valores.Select(v => v.NotEmpty()));
        }

        [Fact]
        public void EmptinessOfSequences()
        {
            string[] nada = null;
            Assert.True(new string[] { null, null }.ContainsOnlyEmpty());
            Assert.False(new[] { null, "a" }.ContainsOnlyEmpty());
            Assert.False(nada.ContainsOnlyEmpty());
            Assert.True(new[] { null, "a" }.ContainsNonEmpty());
            Assert.False(new string[] { null }.ContainsNonEmpty());
            Assert.False(nada.ContainsNonEmpty());
            Assert.True(nada.IsNullOrEmpty());
            Assert.True(new string[0].IsNullOrEmpty());
            Assert.False(new[] { "a" }.IsNullOrEmpty());
            // EmptyIfNull yields an empty sequence for a null array and "" for a null string.
            Assert.Empty(nada.EmptyIfNull());
            Assert.Equal("", ((string)null).EmptyIfNull());
        }

        [Fact]
        public void IterateHandsTheIndexAndRefusesNull()
        {
            var vistos = new List<string>();
            // The indexed overload passes 0-based positions (a0, b1). The single-argument overload
            // passes only the item.
            new[] { "a", "b" }.Iterate((s, i) => vistos.Add(s + i));
            new[] { "c" }.Iterate(s => vistos.Add(s));
            Assert.Equal(new[] { "a0", "b1", "c" }, vistos);
            Assert.Throws<ArgumentNullException>(() => ((string[])null).Iterate(s => { }));
        }

        [Fact]
        public void TraverseFiltersEveryLevel()
        {
            var raiz = new No { Nome = "raiz" };
            raiz.Filho("a").Filho("a1");
            raiz.Filho("b").Filho("b1");
            // The filter is checked on each node, but rejected nodes are still descended. raiz, a
            // and b fail EndsWith("1"), yet a1 and b1 are returned.
            Assert.Equal(new[] { "a1", "b1" }, new[] { raiz }.Traverse(n => n.Nome.EndsWith("1")).Select(n => n.Nome));
        }

        [Theory]
        [InlineData(new int[0], "")]
        [InlineData(new[] { 7 }, "7")]
        [InlineData(new[] { 1, 2, 3 }, "1, 2, 3")]
        public void ToStringJoinsWithTheDelimiter(int[] itens, string esperado)
        {
            // An empty list joins to "" and a single item gets no delimiter.
            Assert.Equal(esperado, itens.ToList().ToString(", "));
        }

        [Fact]
        public void ToDerivedIgnoresNamedPropertiesAndRunsTheAfterStep()
        {
            var origem = new List<Pessoa> { new Pessoa { Nome = "Ana", Idade = 40 }, new Pessoa { Nome = "Bia", Idade = 30 } };
            // The ignore list keeps Idade at 0. The after-step gets the new Cliente and its source
            // Pessoa, and the value it returns is what ends up in the result, so Codigo becomes
            // "ANA" and "BIA".
            var clientes = origem.ToDerived<Pessoa, Cliente>(new[] { "Idade" }, (c, p) => { c.Codigo = p.Nome.ToUpper(); return c; }).ToList();
            Assert.Equal(new[] { "Ana", "Bia" }, clientes.Select(c => c.Nome));
            Assert.Equal(new[] { 0, 0 }, clientes.Select(c => c.Idade));
            Assert.Equal(new[] { "ANA", "BIA" }, clientes.Select(c => c.Codigo));
            // The lambda never enumerates the result, so the null check must run when ToDerived is
            // called.
            Assert.Throws<ArgumentNullException>(() => ((Pessoa[])null).ToDerived<Pessoa, Cliente>());
        }

        [Theory]
        [InlineData("<n>12</n>", 12)]
        [InlineData("<n>doze</n>", 7)]
        [InlineData("<n/>", 7)]
        [InlineData(null, 7)]
        public void ElementValueFallsBackToTheDefault(string xml, int esperado)
        {
            var elemento = xml == null ? null : XElement.Parse(xml);
            // Only parseable text is used. "doze", an empty element and a null element all fall
            // back to 7.
            Assert.Equal(esperado, elemento.NullIfEmpty<int>(7));
        }

        [Fact]
        public void MissingElementIsReplacedByOneHoldingTheDefault()
        {
            var vazio = new XElement("n", "");
            // A non-null element is returned as the same instance even when its value is empty. A
            // null element is replaced by a new one whose Value is the default.
            Assert.Same(vazio, vazio.NullIfEmpty("padrao"));
            Assert.Equal("padrao", ((XElement)null).NullIfEmpty("padrao").Value);
        }
    }
}
