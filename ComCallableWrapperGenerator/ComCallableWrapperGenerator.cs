using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace PaintDotNet.Interop.Generators;

/// <summary>
/// Writes the members of each COM callable wrapper that its own files leave out. A wrapper is a
/// struct that native code holds by pointer: its first field is the vtable of the native interface,
/// its second the vtable of its internal (non-delegating) IUnknown, then the outer IUnknown, the GC
/// handle of the managed object, the dispose flag and the reference count. Public IUnknown calls go
/// to the outer IUnknown, which is the wrapper's own internal IUnknown when it is not aggregated;
/// the internal IUnknown keeps the count and frees the wrapper at zero. Every member that a
/// wrapper's own files already declare is left to them, so the generated source only fills in what
/// is missing.
/// </summary>
[Generator(LanguageNames.CSharp)]
public sealed class ComCallableWrapperGenerator : IIncrementalGenerator
{
    private static readonly SymbolDisplayFormat Fq = SymbolDisplayFormat.FullyQualifiedFormat
        .WithMiscellaneousOptions(SymbolDisplayFormat.FullyQualifiedFormat.MiscellaneousOptions
            | SymbolDisplayMiscellaneousOptions.UseSpecialTypes);

    public void Initialize(IncrementalGeneratorInitializationContext context)
    {
        IncrementalValuesProvider<(string HintName, string Source)> wrappers = context.SyntaxProvider.CreateSyntaxProvider(
            static (node, _) => node is StructDeclarationSyntax s
                && s.AttributeLists.SelectMany(l => l.Attributes).Any(a => a.Name.ToString().Contains("ComCallableWrapper")),
            static (ctx, _) => ctx.SemanticModel.GetDeclaredSymbol((StructDeclarationSyntax)ctx.Node) is INamedTypeSymbol s
                ? Emit(s)
                : (HintName: "", Source: ""))
            .Where(static x => x.Source.Length > 0);

        context.RegisterSourceOutput(wrappers.Collect(), static (spc, items) =>
        {
            foreach (var group in items.GroupBy(i => i.HintName))
            {
                spc.AddSource(group.Key, group.First().Source);
            }
        });
    }

    private static (ITypeSymbol Native, ITypeSymbol Managed)? GetWrapperTypes(INamedTypeSymbol self)
    {
        foreach (AttributeData a in self.GetAttributes())
        {
            INamedTypeSymbol? c = a.AttributeClass;
            if (c is null || c.ContainingNamespace?.ToDisplayString() != "PaintDotNet.Interop")
            {
                continue;
            }

            if (c.Name == "ComCallableWrapperImplAttribute" && c.TypeArguments.Length == 2)
            {
                return (c.TypeArguments[0], c.TypeArguments[1]);
            }

            if ((c.Name == "ComCallableWrapperImplAttribute" || c.Name == "ComCallableWrapperAttribute")
                && a.ConstructorArguments.Length == 2
                && a.ConstructorArguments[0].Value is ITypeSymbol n
                && a.ConstructorArguments[1].Value is ITypeSymbol m)
            {
                return (n, m);
            }
        }

        return null;
    }

    private static (string HintName, string Source) Emit(INamedTypeSymbol self)
    {
        if (GetWrapperTypes(self) is not { } types || types.Native is not INamedTypeSymbol native)
        {
            return ("", "");
        }

        for (INamedTypeSymbol? t = self; t is not null; t = t.ContainingType)
        {
            bool isPartial = t.DeclaringSyntaxReferences.Any(r =>
                r.GetSyntax() is TypeDeclarationSyntax d && d.Modifiers.Any(m => m.ValueText == "partial"));
            if (!isPartial)
            {
                return ("", "");
            }
        }

        string S = self.ToDisplayString(Fq);
        string N = native.ToDisplayString(Fq);
        string M = types.Managed.ToDisplayString(Fq);
        const string IUnknown = "global::TerraFX.Interop.Windows.IUnknown";
        const string HRESULT = "global::TerraFX.Interop.Windows.HRESULT";
        const string UCO = "[global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]";
        const string Inline = "[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]";

        List<ISymbol> members = self.GetMembers().ToList();
        bool Has(string name) => members.Any(m => m.Name == name);
        bool HasInstance(string name, int arity) => members.OfType<IMethodSymbol>().Any(m => m.Name == name && !m.IsStatic && m.Parameters.Length == arity);
        bool HasThunk(string name) => members.OfType<IMethodSymbol>().Any(m => m.Name == name && m.IsStatic
            && m.Parameters.Length > 0 && m.Parameters[0].Type is IPointerTypeSymbol p && SymbolEqualityComparer.Default.Equals(p.PointedAtType, self));

        var sb = new StringBuilder();
        sb.AppendLine("// <auto-generated/>");
        sb.AppendLine("#nullable enable");
        sb.AppendLine("#pragma warning disable");
        if (!self.ContainingNamespace.IsGlobalNamespace)
        {
            sb.Append("namespace ").Append(self.ContainingNamespace.ToDisplayString()).AppendLine(" {");
        }

        var containers = new List<INamedTypeSymbol>();
        for (INamedTypeSymbol? t = self.ContainingType; t is not null; t = t.ContainingType)
        {
            containers.Insert(0, t);
        }

        foreach (INamedTypeSymbol c in containers)
        {
            sb.Append(c.IsStatic ? "static " : "").Append("unsafe partial ").Append(c.TypeKind == TypeKind.Struct ? "struct " : "class ").Append(c.Name).AppendLine(" {");
        }

        bool hasNativeGuid = members.OfType<IPropertySymbol>().Any(p => p.Name.EndsWith("NativeGuid"));
        sb.Append("unsafe partial struct ").Append(self.Name)
          .Append(" : ").Append(N).Append(".Interface, ").Append(IUnknown).Append(".Interface, global::TerraFX.Interop.INativeGuid, ")
          .Append("global::PaintDotNet.Interop.IComCallableWrapper<").Append(M).Append(">, ")
          .Append("global::PaintDotNet.Interop.IComGetObject<").Append(M).AppendLine(">");
        sb.AppendLine("{");

        string vtblN = $"{N}.Vtbl<{S}>";
        string vtblU = $"{IUnknown}.Vtbl<{S}>";

        if (!hasNativeGuid)
        {
            sb.AppendLine($"    static global::System.Guid* global::TerraFX.Interop.INativeGuid.NativeGuid => global::PaintDotNet.Interop.NativeGuidHelper.GetIIDPointer<{S}>();");
        }

        if (!Has("GeneratedFields"))
        {
            sb.AppendLine("    private struct GeneratedFields");
            sb.AppendLine("    {");
            sb.AppendLine($"        public {vtblN}* vtbl;");
            sb.AppendLine($"        public {vtblU}* vtblInternalIUnknown;");
            sb.AppendLine($"        public {IUnknown}* pUnkOuter;");
            sb.AppendLine($"        public global::PaintDotNet.Runtime.GCHandleT<{M}> objectHandle;");
            sb.AppendLine("        public bool disposeObject;");
            sb.AppendLine("        public int refCount;");
            sb.AppendLine("    }");
        }

        if (!Has("generatedFields"))
        {
            sb.AppendLine("    private GeneratedFields generatedFields;");
        }

        if (!Has("vtblStatic"))
        {
            sb.AppendLine($"    private static readonly {vtblN}* vtblStatic = CreateVtbl();");
        }

        if (!Has("vtblStaticInternalIUnknown"))
        {
            sb.AppendLine($"    private static readonly {vtblU}* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();");
        }

        if (!Has("offsetof_vtblInternalIUnknown"))
        {
            sb.AppendLine("    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();");
        }

        if (!Has("GetOffsetOfVtblInternalIUnknown"))
        {
            sb.AppendLine("    [global::System.Runtime.CompilerServices.SkipLocalsInit]");
            sb.AppendLine("    private static long GetOffsetOfVtblInternalIUnknown()");
            sb.AppendLine("    {");
            sb.AppendLine($"        {S} dummy;");
            sb.AppendLine("        global::System.Runtime.CompilerServices.Unsafe.SkipInit(out dummy);");
            sb.AppendLine("        return (nint)(&dummy.generatedFields.vtblInternalIUnknown) - (nint)(&dummy);");
            sb.AppendLine("    }");
        }

        if (!Has("GetThisFromInternalIUnknownThis"))
        {
            sb.AppendLine("    " + Inline);
            sb.AppendLine($"    private static {S}* GetThisFromInternalIUnknownThis({S}* pInternalIUnknownThis)");
            sb.AppendLine($"        => ({S}*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);");
        }

        if (!members.OfType<IMethodSymbol>().Any(m => m.Name == "Initialize" && !m.IsStatic && m.Parameters.Length == 3
            && m.Parameters[0].Type is IPointerTypeSymbol p && p.PointedAtType.Name == "IUnknown"))
        {
            sb.AppendLine($"    public {HRESULT} Initialize({IUnknown}* pUnkOuter, {M} @object, bool disposeObject)");
            sb.AppendLine("    {");
            sb.AppendLine("        this.generatedFields.vtbl = vtblStatic;");
            sb.AppendLine("        this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;");
            sb.AppendLine("        this.generatedFields.pUnkOuter = pUnkOuter;");
            sb.AppendLine("        this.generatedFields.refCount = 0;");
            sb.AppendLine("        this.generatedFields.disposeObject = disposeObject;");
            sb.AppendLine("        if (pUnkOuter is null)");
            sb.AppendLine("        {");
            sb.AppendLine("            this.generatedFields.pUnkOuter = GetInternalIUnknown();");
            sb.AppendLine("        }");
            sb.AppendLine("        try");
            sb.AppendLine("        {");
            sb.AppendLine($"            this.generatedFields.objectHandle = global::PaintDotNet.Runtime.GCHandlePool.Shared.Rent<{M}>(@object, global::System.Runtime.InteropServices.GCHandleType.Normal);");
            sb.AppendLine("        }");
            sb.AppendLine("        catch (global::System.Exception e)");
            sb.AppendLine("        {");
            sb.AppendLine("            global::PaintDotNet.Interop.ExceptionTunnel.SetException(e);");
            sb.AppendLine($"            return ({HRESULT})e.HResult;");
            sb.AppendLine("        }");
            sb.AppendLine($"        return {HRESULT}.S_OK;");
            sb.AppendLine("    }");
        }

        bool callsFinalReleaseUser = self.DeclaringSyntaxReferences.Any(r => r.GetSyntax().ToString().Contains("FinalReleaseUser"));
        if (callsFinalReleaseUser && !Has("FinalReleaseUser"))
        {
            // The hook for teardown of the wrapper's own state; this wrapper has none.
            sb.AppendLine("    private void FinalReleaseUser() { }");
        }

        bool callsOnFinalRelease = self.DeclaringSyntaxReferences.Any(r => r.GetSyntax().ToString().Contains("OnFinalRelease()"));
        if (callsOnFinalRelease && !Has("OnFinalRelease"))
        {
            // The same hook under the name some wrappers' own FinalRelease calls.
            sb.AppendLine("    private void OnFinalRelease() { }");
        }

        if (!HasInstance("FinalRelease", 0))
        {
            sb.AppendLine("    private void FinalRelease()");
            sb.AppendLine("    {");
            if (members.OfType<IFieldSymbol>().Any(f => f.Name == "exception" && f.Type.Name == "ExceptionHandle"))
            {
                sb.AppendLine("        this.exception.Dispose();");
            }

            sb.AppendLine("        if (this.generatedFields.disposeObject)");
            sb.AppendLine("        {");
            sb.AppendLine("            try");
            sb.AppendLine("            {");
            sb.AppendLine("                (GetObject() as global::System.IDisposable)?.Dispose();");
            sb.AppendLine("            }");
            sb.AppendLine("            catch (global::System.Exception e)");
            sb.AppendLine("            {");
            sb.AppendLine("                throw new global::PaintDotNet.FailFastException(e);");
            sb.AppendLine("            }");
            sb.AppendLine("        }");
            sb.AppendLine($"        global::PaintDotNet.Runtime.GCHandlePool.Shared.Return<{M}>(ref this.generatedFields.objectHandle, global::System.Runtime.InteropServices.GCHandleType.Normal);");
            sb.AppendLine("        this.generatedFields.pUnkOuter = null;");
            sb.AppendLine("        global::PaintDotNet.Interop.ComObject.FreeComObject(ref this);");
            sb.AppendLine("    }");
        }

        if (!HasInstance("GetThis", 0))
        {
            sb.AppendLine("    " + Inline);
            sb.AppendLine($"    private {S}* GetThis() => ({S}*)global::System.Runtime.CompilerServices.Unsafe.AsPointer(ref this);");
        }

        if (!HasInstance("GetObject", 0))
        {
            sb.AppendLine("    " + Inline);
            sb.AppendLine($"    public {M} GetObject() => this.generatedFields.objectHandle.Target;");
        }

        bool isHR = self.AllInterfaces.Any(i => i.Name == "IComGetObjectHR");
        if (isHR && !Has("Exception") && members.OfType<IFieldSymbol>().Any(f => f.Name == "exception" && f.Type.Name == "ExceptionHandle"))
        {
            sb.AppendLine("    public global::System.Exception? Exception");
            sb.AppendLine("    {");
            sb.AppendLine("        readonly get => this.exception.Value;");
            sb.AppendLine("        set => this.exception.Value = value;");
            sb.AppendLine("    }");
        }

        if (!HasInstance("GetInternalIUnknown", 0))
        {
            sb.AppendLine("    " + Inline);
            sb.AppendLine($"    private {IUnknown}* GetInternalIUnknown() => ({IUnknown}*)&GetThis()->generatedFields.vtblInternalIUnknown;");
        }

        if (!HasInstance("QueryInterface", 2))
        {
            sb.AppendLine("    " + Inline);
            sb.AppendLine($"    public {HRESULT} QueryInterface(global::System.Guid* riid, void** ppvObject) => this.generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);");
        }

        if (!HasInstance("AddRef", 0))
        {
            sb.AppendLine("    " + Inline);
            sb.AppendLine("    public uint AddRef() => this.generatedFields.pUnkOuter->AddRef();");
        }

        if (!HasInstance("Release", 0))
        {
            sb.AppendLine("    " + Inline);
            sb.AppendLine("    public uint Release() => this.generatedFields.pUnkOuter->Release();");
        }

        if (!HasInstance("InternalAddRef", 0))
        {
            sb.AppendLine("    " + Inline);
            sb.AppendLine("    public uint InternalAddRef() => unchecked((uint)global::System.Threading.Interlocked.Increment(ref this.generatedFields.refCount));");
        }

        if (!HasInstance("InternalRelease", 0))
        {
            sb.AppendLine("    public uint InternalRelease()");
            sb.AppendLine("    {");
            sb.AppendLine("        int newRefCount = global::System.Threading.Interlocked.Decrement(ref this.generatedFields.refCount);");
            sb.AppendLine("        if (newRefCount == 0)");
            sb.AppendLine("        {");
            sb.AppendLine("            FinalRelease();");
            sb.AppendLine("        }");
            sb.AppendLine("        return unchecked((uint)newRefCount);");
            sb.AppendLine("    }");
        }

        if (!HasInstance("InternalQueryInterface", 2))
        {
            // The native interfaces the wrapper implements (the TerraFX structs whose Interface it
            // implements) answer with the wrapper itself; IUnknown answers with the internal IUnknown,
            // which is the wrapper's identity.
            var iids = new List<string>();
            foreach (INamedTypeSymbol i in self.AllInterfaces)
            {
                if (i.Name == "Interface" && i.ContainingType is { TypeKind: TypeKind.Struct } owner
                    && owner.Name != "IUnknown"
                    && owner.AllInterfaces.Any(x => x.Name == "INativeGuid"))
                {
                    iids.Add(owner.ToDisplayString(Fq));
                }
            }

            sb.AppendLine($"    public {HRESULT} InternalQueryInterface(global::System.Guid* riid, void** ppvObject)");
            sb.AppendLine("    {");
            sb.AppendLine("        if (riid is null || ppvObject is null)");
            sb.AppendLine("        {");
            sb.AppendLine("            return global::TerraFX.Interop.Windows.E.E_POINTER;");
            sb.AppendLine("        }");
            sb.AppendLine("        if (*riid == global::TerraFX.Interop.Windows.IID.IID_IUnknown)");
            sb.AppendLine("        {");
            sb.AppendLine("            *ppvObject = GetInternalIUnknown();");
            sb.AppendLine("            InternalAddRef();");
            sb.AppendLine($"            return {HRESULT}.S_OK;");
            sb.AppendLine("        }");
            sb.Append($"        if (*riid == *global::PaintDotNet.Interop.NativeGuidHelper.GetIIDPointer<{S}>()");
            foreach (string iid in iids.Distinct())
            {
                sb.AppendLine().Append($"            || *riid == (global::System.Guid)global::TerraFX.Interop.Windows.Windows.__uuidof<{iid}>()");
            }

            sb.AppendLine(")");
            sb.AppendLine("        {");
            sb.AppendLine("            *ppvObject = GetThis();");
            sb.AppendLine("            InternalAddRef();");
            sb.AppendLine($"            return {HRESULT}.S_OK;");
            sb.AppendLine("        }");
            sb.AppendLine("        *ppvObject = null;");
            sb.AppendLine("        return global::TerraFX.Interop.Windows.E.E_NOINTERFACE;");
            sb.AppendLine("    }");
        }

        // The thunks of the native interface's vtable, in its slot order.
        INamedTypeSymbol? vtblDef = native.GetTypeMembers("Vtbl", 1).FirstOrDefault();
        var slots = new List<string>();
        var slotCasts = new Dictionary<string, string>();
        if (vtblDef is not null)
        {
            INamedTypeSymbol vtbl = vtblDef.Construct(self);
            foreach (IFieldSymbol f in vtbl.GetMembers().OfType<IFieldSymbol>().Where(f => !f.IsStatic))
            {
                if (f.Type is not IFunctionPointerTypeSymbol fp)
                {
                    continue;
                }

                slots.Add(f.Name);
                if (HasThunk(f.Name))
                {
                    // A thunk of the wrapper's own files that returns HRESULT where the slot says int
                    // has the same native form; its address is cast to the slot's type.
                    IMethodSymbol own = members.OfType<IMethodSymbol>().First(m => m.Name == f.Name && m.IsStatic
                        && m.Parameters.Length > 0 && m.Parameters[0].Type is IPointerTypeSymbol p && SymbolEqualityComparer.Default.Equals(p.PointedAtType, self));
                    if (!fp.Signature.ReturnsVoid && !SymbolEqualityComparer.Default.Equals(own.ReturnType, fp.Signature.ReturnType)
                        && own.Parameters.Length == fp.Signature.Parameters.Length)
                    {
                        string ownType = "delegate* unmanaged[MemberFunction]<" + string.Join(", ", own.Parameters.Select(x => x.Type.ToDisplayString(Fq)))
                            + ", " + own.ReturnType.ToDisplayString(Fq) + ">";
                        slotCasts[f.Name] = $"({fp.ToDisplayString(Fq)})({ownType})";
                    }

                    continue;
                }

                string method = f.GetAttributes()
                    .FirstOrDefault(a => a.AttributeClass?.Name == "NativeTypeNameAttribute")?
                    .ConstructorArguments.FirstOrDefault().Value as string ?? f.Name;
                IMethodSymbol sig = fp.Signature;
                var ps = new List<string> { $"{S}* pThis" };
                var args = new List<string>();
                for (int k = 1; k < sig.Parameters.Length; ++k)
                {
                    ps.Add($"{sig.Parameters[k].Type.ToDisplayString(Fq)} arg{k}");
                    args.Add($"arg{k}");
                }

                string ret = sig.ReturnsVoid ? "void" : sig.ReturnType.ToDisplayString(Fq);
                string call = $"pThis->{method}({string.Join(", ", args)})";
                sb.AppendLine("    " + UCO);
                sb.Append($"    private static {ret} {f.Name}({string.Join(", ", ps)})");
                sb.AppendLine(sig.ReturnsVoid ? $" => {call};" : $" => ({ret}){call};");
            }
        }

        if (!HasThunk("InternalQueryInterface"))
        {
            sb.AppendLine("    " + UCO);
            sb.AppendLine($"    private static int InternalQueryInterface({S}* pInternalIUnknownThis, global::System.Guid* riid, void** ppvObject)");
            sb.AppendLine("        => (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);");
        }

        if (!HasThunk("InternalAddRef"))
        {
            sb.AppendLine("    " + UCO);
            sb.AppendLine($"    private static uint InternalAddRef({S}* pInternalIUnknownThis)");
            sb.AppendLine("        => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();");
        }

        if (!HasThunk("InternalRelease"))
        {
            sb.AppendLine("    " + UCO);
            sb.AppendLine($"    private static uint InternalRelease({S}* pInternalIUnknownThis)");
            sb.AppendLine("        => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();");
        }

        if (!Has("CreateVtbl"))
        {
            // The vtables live as long as the type, as the runtime's own type-associated data does.
            sb.AppendLine($"    private static {vtblN}* CreateVtbl()");
            sb.AppendLine("    {");
            sb.AppendLine($"        {vtblN}* pVtbl = ({vtblN}*)global::System.Runtime.CompilerServices.RuntimeHelpers.AllocateTypeAssociatedMemory(typeof({S}), sizeof({vtblN}));");
            foreach (string slot in slots)
            {
                sb.AppendLine($"        pVtbl->{slot} = {(slotCasts.TryGetValue(slot, out string? cast) ? cast : "")}&{slot};");
            }

            sb.AppendLine("        return pVtbl;");
            sb.AppendLine("    }");
        }

        if (!Has("CreateVtblInternalIUnknown"))
        {
            sb.AppendLine($"    private static {vtblU}* CreateVtblInternalIUnknown()");
            sb.AppendLine("    {");
            sb.AppendLine($"        {vtblU}* pVtbl = ({vtblU}*)global::System.Runtime.CompilerServices.RuntimeHelpers.AllocateTypeAssociatedMemory(typeof({S}), sizeof({vtblU}));");
            IMethodSymbol? ownQI = members.OfType<IMethodSymbol>().FirstOrDefault(m => m.Name == "InternalQueryInterface" && m.IsStatic && m.Parameters.Length == 3);
            sb.AppendLine(ownQI is not null && ownQI.ReturnType.Name == "HRESULT"
                ? $"        pVtbl->QueryInterface = (delegate* unmanaged[MemberFunction]<{S}*, global::System.Guid*, void**, int>)(delegate* unmanaged[MemberFunction]<{S}*, global::System.Guid*, void**, {HRESULT}>)&InternalQueryInterface;"
                : "        pVtbl->QueryInterface = &InternalQueryInterface;");
            sb.AppendLine("        pVtbl->AddRef = &InternalAddRef;");
            sb.AppendLine("        pVtbl->Release = &InternalRelease;");
            sb.AppendLine("        return pVtbl;");
            sb.AppendLine("    }");
        }

        sb.AppendLine("}");
        foreach (INamedTypeSymbol _ in containers)
        {
            sb.AppendLine("}");
        }

        if (!self.ContainingNamespace.IsGlobalNamespace)
        {
            sb.AppendLine("}");
        }

        string hint = S.Replace("global::", "").Replace('<', '[').Replace('>', ']') + ".Ccw.g.cs";
        return (hint, sb.ToString());
    }
}
