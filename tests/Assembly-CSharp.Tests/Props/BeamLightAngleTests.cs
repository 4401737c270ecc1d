using Tests.Edit;
using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Props
{
    // PROP-20: the beam light's angle rows (handler Y angle, tube X angle) of the property panel show the selected
    // moving head's angles and turn it by slider or by input.
    public class BeamLightAngleTests
    {
        static UIBeamLightRangle Row(Transform beamLight, string name, UIBeamLightRangle.BeamLightRangType type, float min, float max)
        {
            Transform row = UiHost.Rect(name, beamLight, Vector2.zero, new Vector2(280, 30));
            UiHost.Add<InputField>("InputField", UiHost.Rect("ShowText", row, Vector2.zero, new Vector2(280, 30)), Vector2.zero, new Vector2(60, 30));
            UiHost.Add<Slider>("Slider", row.Find("ShowText"), Vector2.zero, new Vector2(200, 30));
            UIBeamLightRangle ui = row.gameObject.AddComponent<UIBeamLightRangle>();
            ui.beamLightRangType = type;
            ui.minValue = min;
            ui.maxValue = max;
            ui.InitData();                                                  // 如 InputSliderManage.InitBeamLightData
            return ui;
        }

        // A moving head of the working area with its row, as ShowImageItem adds one.
        static ThingObject Head()
        {
            GameObject go = new GameObject("beam");
            Transform holder = new GameObject("spotlightHodler").transform;
            holder.SetParent(go.transform, false);
            new GameObject("spotlightTube").transform.SetParent(holder, false);
            go.AddComponent<BeamLightManage>();
            ThingObject to = go.AddComponent<ThingObject>();
            to.InitThing("摇头灯", "5", ThingObjectType.Thing);
            go.transform.SetParent(WeddingManager.Instance.WorkingArea.transform, false);
            to.ParentThing = WeddingManager.Instance.WorkingArea;
            go.AddComponent<SceneObjectRecordUIItem>();
            ShowObectListManage.CreateUIItemDependentThingObject(to, false);
            EngineHost.RunFrames(1);
            return to;
        }

        [Fact]
        public void RowsShowAndTurnTheSelectedHead()
        {
            EditorUi.Start();
            Transform rect = FindUIObject.bottomPanelInputSlider.transform.Find("ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/BeamLight");
            UIBeamLightRangle handler = Row(rect, "Handler", UIBeamLightRangle.BeamLightRangType.HandlerYAngle, 0, 360);
            UIBeamLightRangle tube = Row(rect, "Tube", UIBeamLightRangle.BeamLightRangType.TuberXAngle, -90, 90);
            ThingObject head = Head();
            BeamLightManage manage = head.GetComponent<BeamLightManage>();
            manage.LightHandlerAngle = 30;
            manage.LightTuberAngle = -20;
            SelectThing.SimpleObjectSelectEffect(head, false);

            Assert.True(rect.gameObject.activeSelf);
            Assert.Equal(30, handler.transform.Find("ShowText/Slider").GetComponent<Slider>().value);
            Assert.Equal("-20.00", tube.transform.Find("ShowText/InputField").GetComponent<InputField>().text);

            // 滑动条转光柄
            handler.transform.Find("ShowText/Slider").GetComponent<Slider>().value = 90;
            Assert.Equal(90, manage.LightHandlerAngle);
            Assert.Equal(90, head.transform.Find("spotlightHodler").localEulerAngles.y, 3);
            Assert.Equal("90.00", handler.transform.Find("ShowText/InputField").GetComponent<InputField>().text);

            // 输入框转光管：超出范围取边界，非数字归零
            InputField input = tube.transform.Find("ShowText/InputField").GetComponent<InputField>();
            input.text = "120";
            input.onEndEdit.Invoke(input.text);
            Assert.Equal(90, manage.LightTuberAngle);
            Assert.Equal("90.00", input.text);
            input.text = "abc";
            input.onEndEdit.Invoke(input.text);
            Assert.Equal(0, manage.LightTuberAngle);
            Assert.Equal("0.00", input.text);
        }
    }
}
