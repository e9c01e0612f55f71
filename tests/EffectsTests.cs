using PaintDotNet;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Effects;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.HistoryFramework;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

namespace Editor.Tests;

public class EffectsTests
{
    // An effect of the program's CPU kind that paints its whole output one colour.
    private sealed class FillEffect : BitmapEffect
    {
        public FillEffect()
            : base("Fill", (string?)null, BitmapEffectOptionsFactory.Create())
        {
        }

        protected override void OnRender(IBitmapEffectOutput output)
        {
            using IBitmapLock<ColorBgra32> bitmapLock = output.LockBgra32();
            bitmapLock.AsRegionPtr().Fill(ColorBgra32.FromBgra(0, 0, 255, 255));
        }
    }

    // One whose name has no text: the info takes its type's name.
    private sealed class NamelessEffect : BitmapEffect
    {
        public NamelessEffect()
            : base(null!, (string?)null, BitmapEffectOptionsFactory.Create())
        {
        }

        protected override void OnRender(IBitmapEffectOutput output)
        {
        }
    }

    [Fact]
    public void TheEffectsServiceListsEachEffectTypeOnceWithANameAndCategory()
    {
        // The built-in effects' constructors need GDI+ and Windows Forms (their images and their
        // property dialogs), so on Linux the service is shown effects of the same base classes.
        EffectsService service = new([typeof(FillEffect), typeof(NamelessEffect), typeof(FillEffect)]);

        Assert.Equal(["Fill", nameof(NamelessEffect)], service.EffectInfos.Select(info => info.Name));
        Assert.All(service.EffectInfos, info => Assert.Equal(EffectCategory.Effect, info.Category));

        // The menus' catalog holds the GPU and CPU catalogs' effects, each one the program can make.
        IReadOnlyList<Type> builtIn = BuiltInEffects.GetEffectTypes();
        Assert.Subset(builtIn.ToHashSet(), new HashSet<Type> { typeof(PaintDotNet.Effects.Gpu.CurvesGpuEffect), typeof(QuantizeDitherEffect), typeof(RedEyeRemovalBitmapEffect) });
        Assert.All(builtIn, type => Assert.NotNull(type.GetConstructor(Type.EmptyTypes)));
    }

    [Fact]
    public void BuiltInEffectsWithPropertiesOpenTheirDialogAndThoseWithoutRunAtOnce()
    {
        // Making a built-in effect needs GDI+ here (its icon), so each GPU effect that is made from
        // its type is asked for its properties without a constructor: a collection that reads the
        // effect's environment or settings throws here, and has settings to choose.
        MethodInfo create = typeof(PropertyBasedGpuImageEffect).GetMethod("OnCreatePropertyCollection", BindingFlags.Instance | BindingFlags.NonPublic)!;
        IEnumerable<Type> madeFromType = BuiltInEffects.GetEffectTypes()
            .Where(type => typeof(InternalPropertyBasedGpuImageEffect).IsAssignableFrom(type) && type != typeof(DesaturateGpuEffect));

        Assert.All(madeFromType, type =>
        {
            bool hasProperties;
            try
            {
                hasProperties = ((PropertyCollection)create.Invoke(RuntimeHelpers.GetUninitializedObject(type), null)!).Count > 0;
            }
            catch (TargetInvocationException)
            {
                hasProperties = true;
            }

            Assert.Equal(hasProperties, InternalPropertyBasedGpuImageEffect.IsConfigurable(type));
        });
        Assert.Contains(typeof(InvertColorsGpuEffect), madeFromType);
    }

    [Fact]
    public void AnEffectsProviderServesTheProgramsEffectsAndTheLegacyListHoldsOnlyClassicEffects()
    {
        ServiceProviderForPlugins.EffectsService = new EffectsService([typeof(FillEffect)]);
        try
        {
            ServiceProviderForEffects services = new();
            IEffectsService2 effects2 = (IEffectsService2)services.GetService(typeof(IEffectsService2))!;
            Assert.Equal(["Fill"], effects2.EffectInfos.Select(info => info.Name));

            // Fill is not of the classic Effect class, so the older service does not list it.
            EffectsServiceForPlugins effects = Assert.IsType<EffectsServiceForPlugins>(services.GetService(typeof(IEffectsService)));
            Assert.Empty(effects.EffectInfos);
        }
        finally
        {
            ServiceProviderForPlugins.EffectsService = null;
        }
    }

    [Fact]
    public void AnEffectsPropertiesTravelInItsTokenAndItsCopies()
    {
        PropertyBasedEffectConfigToken token = new(new PropertyCollection([new Int32Property("ColorCount", 256, 2, 256)]));

        token.SetPropertyValue("ColorCount", 16);
        PropertyBasedEffectConfigToken copy = (PropertyBasedEffectConfigToken)token.Clone();
        token.SetPropertyValue("ColorCount", 8);

        Assert.Equal(16, copy.GetProperty<Int32Property>("ColorCount")!.Value);
    }

    // The area an applied effect renders and lays onto the layer (its environment's render
    // scans; ApplyEffectFunction copies only these): the selection inside the document, or the
    // whole document when nothing is selected. Rendering itself stops here at Windows's imaging
    // component (the render info's pixel format).
    [Fact]
    public void AnEffectsAreaIsTheSelectionInsideTheDocumentOrAllOfItWhenNothingIsSelected()
    {
        Selection selection = new();
        SizeInt32 size = new(3, 2);
        using (EffectSelectionInfo all = DocumentEffectEnvironment.CreateSelectionInfo(selection, size))
        {
            Assert.Equal([new RectInt32(0, 0, 3, 2)], all.RenderScans);
        }

        selection.SetContinuation(new RectDouble(1, 1, 5, 1), SelectionCombineMode.Replace);
        selection.CommitContinuation();
        using EffectSelectionInfo selected = DocumentEffectEnvironment.CreateSelectionInfo(selection, size);
        Assert.Equal([new RectInt32(1, 1, 2, 1)], selected.RenderScans);
    }

    [Fact]
    public void TheQuantizersListKeepsKeyOrderAndAnswersMissingKeysWithTheirInsertionPoint()
    {
        PaintDotNet.Collections.SortedKeyValueList<int, string> list = new();
        list.Add(30, "c");
        list.Add(10, "a");
        list.Add(30, "d");
        list.Add(20, "b");

        Assert.Equal(["a", "b", "c", "d"], list.Values());
        Assert.Equal(~2, list.BinarySearchByKey(25));
        Assert.Equal(~4, list.BinarySearchByKey(40));

        list.RemoveAt(0);
        Assert.Equal(20, list[0].Key);
    }
}
