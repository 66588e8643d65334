/*
 * Runs one configured random event from its opening check to its settlement. OnHandle reads the
 * event id, tests each ThingCond listed for it and, only if all pass, shows a popup with one
 * button per option. A click reaches OnOptClick, which draws a weighted response for that option,
 * settles it through OptHandle and EffcHandle, and shows a second popup whose button reaches
 * OnBackClick. Each path after an option click ends in Finish, and settlement also records the
 * event and sets a fresh cooldown on _main_info.Thing. Conditions and effects use the same fields:
 * type1 picks the area, type2 zero means no fixed instance and nonzero one instance by id, and
 * type3 picks the value.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using SchoolMaster.Res;

namespace SchoolMaster.Event {
	// 随机事件处理
	public class ThingCalcHandler : BasicHandler {

		// 构造函数
		public ThingCalcHandler(StageManager stage) : base(stage) { }

		// 处理逻辑
		protected override bool OnHandle() {
			// 获取变量
			int thing_id = int.Parse(_event_info.args["id"].ToString());
			ConfManager mgr = ConfManager.Instance;
			// thing_id is parsed from the string form of args["id"], so a non-numeric value makes
			// int.Parse throw before any check runs; the item it selects supplies the popup's
			// title, text and option labels.
			ThingItem item = mgr.ThingItems[thing_id];

			// 检查开启
			if (mgr.ThingConds.ContainsKey(thing_id)) {
				object obj;
				// Conditions are all required: the first one that fails returns false before
				// base.OnHandle runs, so a rejected event shows no popup and sets no cooldown.
				// With no condition entry for the id, the event opens without checks.
				foreach (ThingCond cond in mgr.ThingConds[thing_id]) {
					if (CheckCond(cond, out obj) == false) {
						return false;
					}
				}
			}
				
			// 调用基类处理
			base.OnHandle();

			// 显示消息框
			_popup_ctrl.StartShow().SetTitle(item.name).SetContent(item.desc);
			// Options are numbered from 1 in configuration order, and that number is the key
			// OnOptClick looks up in ThingBack2s, so option labels and response tables must list
			// options in the same order.
			for (int i = 1; i <= item.opts.Count; ++i) {
				// A per-iteration copy is captured because the lambda would otherwise see the
				// single for variable i, which ends at Count + 1 for every button.
				int opt = i;
				_popup_ctrl.AddButton(
				item.opts[i - 1],
				new UnityAction(() => {
					this.OnOptClick(item, opt);
				}));
			}
			// The handler returns true while the popup is still showing; Finish is called only
			// later, from the click callbacks.
			_popup_ctrl.FinishShow();

			// 成功
			return true;
		}

		// 用户选项处理
		protected void OnOptClick(ThingItem item, int opt) {
			// Three cases settle with bid -1 and finish without a response popup: no response
			// table for the item, none for the chosen option, or a draw that passes every weight.
			// With bid -1, OptHandle applies effects only if ThingEffcs holds that key, but it
			// still records the event and resets the cooldown.
			ConfManager mgr = ConfManager.Instance;

			// 回应不存在
			if (mgr.ThingBack2s.ContainsKey(item.id) == false) {

				// 处理结算
				OptHandle(item, -1);

				// 完成事件
				this.Finish();
				return;
			}

			// 用户选项不存在
			if (mgr.ThingBack2s[item.id].ContainsKey(opt) == false) {

				// 处理结算
				OptHandle(item, -1);

				// 完成事件
				this.Finish();
				return;
			}

			// 抽取回应
			ThingBack back = null;
			// Weighted pick: the draw is compared with each response's weight in turn and reduced
			// by it, so the weights act as consecutive ranges. With weights 30, 50, 20 and a draw
			// of 45, the first test fails, the draw drops to 15, and 15 < 50 selects the second
			// response.
			int weight = CommonTool.Random(0, 100);
			// Responses are tested in configuration order, so earlier entries own the lower draw
			// values.
			foreach (ThingBack x in mgr.ThingBack2s[item.id][opt]) {
				if (weight < x.weight) {
					back = x;
					break;
				}
				// If the weights add up to less than the draw range, high draws pass every entry;
				// with weights 30 and 40, a draw of 80 leaves back null.
				weight -= x.weight;
			}

			// 回应不存在
			if (back == null) {

				// 处理结算
				OptHandle(item, -1);

				// 完成事件
				this.Finish();
				return;
			}

			// 处理结算
			OptHandle(item, back.bid);

			// 显示消息框
			_popup_ctrl.StartShow().SetTitle(item.name).SetContent(back.desc).AddButton(
				back.button,
				new UnityAction(() => {
					// Effects were already applied before this popup is shown, so the captured
					// response only drives the notice and the finish in OnBackClick.
					this.OnBackClick(back);
				})).
				FinishShow();
		}

		// 回应选项响应
		protected void OnBackClick(ThingBack back) {
			// 处理消息
			if (back.notify != string.Empty) {
				// An empty notify skips the prompt; otherwise the key is localized through
				// LanguageTool before the stage shows it.
				_stage_mgr.OnSchoolPrompt(LanguageTool.Get(back.notify));
			}

			// 完成事件
			this.Finish();
		}

		// 处理结算
		protected void OptHandle(ThingItem item, int bid) {
			// Settlement order is effects for the response id, then the record counter, then the
			// cooldown. Effects for one bid are applied in list order, so an add followed by an
			// equals on the same value ends at the equals value.
			ConfManager mgr = ConfManager.Instance;
			if (mgr.ThingEffcs.ContainsKey(bid)) {
				foreach (ThingEffc x in mgr.ThingEffcs[bid]) {
					EffcHandle(x);
				}
			}
			// Only items with a positive count are recorded; each settlement appends 1 to the
			// item's record.
			if (item.count > 0) {
				_main_info.RecordMgr.Thing.Append(item.id, 1);
			}
			// The new cooldown is drawn between the ThingCDTimeMin and ThingCDTimeMax constants;
			// the +1 on the maximum matches the exclusive upper bound that indexing with
			// CommonTool.Random(0, list.Count) in CheckCond also assumes.
			_main_info.Thing.Value = CommonTool.Random(mgr.GetConstInt("ThingCDTimeMin"), mgr.GetConstInt("ThingCDTimeMax") + 1);
		}
		// 结算效果
		protected void EffcHandle(ThingEffc conf) {
			// In each facility area, type2 zero applies to the "obj" event argument when it is an
			// instance of that area's data class, otherwise to every instance, or for colleges to
			// CollegeMgr as a whole. A nonzero type2 names one instance by id, and an unknown id
			// does nothing. type3 is cast to the area's own value enum; operate and value pass
			// through unchanged.
			switch ((ValueType)(conf.type1)) {
				case ValueType.学校:
					// School effects pass type2 and type3 as raw numbers for _main_info to apply.
					this._main_info.AddEffect(conf.type2, conf.type3, conf.operate, conf.value);
					break;
				case ValueType.学院:
					if (conf.type2 == 0) {
						// The as-cast yields null when the argument is null or another area's
						// data, which sends the effect to CollegeMgr instead.
						CollegeData obj = this._event_info.args["obj"] as CollegeData;
						if (obj != null) {
							obj.AddEffect((Value1_IDType)conf.type3, conf.operate, conf.value);
						} else {
							this._main_info.CollegeMgr.AddEffect((Value1_IDType)conf.type3, conf.operate, conf.value);
						}
					} else {
						CollegeData data = this._main_info.CollegeMgr.GetData(conf.type2);
						if (data != null) {
							data.AddEffect((Value1_IDType)conf.type3, conf.operate, conf.value);
						}
					}
					break;
				case ValueType.食堂:
					if (conf.type2 == 0) {
						CanteenData obj = this._event_info.args["obj"] as CanteenData;
						if (obj != null) {
							obj.AddEffect((Value2_IDType)conf.type3, conf.operate, conf.value);
						} else {
							// With no matching argument the effect reaches every canteen, one
							// AddEffect call each.
							foreach (CanteenData data in this._main_info.CanteenMgr.Datas.Values) {
								data.AddEffect((Value2_IDType)conf.type3, conf.operate, conf.value);
							}
						}
					} else {
						CanteenData data = this._main_info.CanteenMgr.GetData(conf.type2);
						if (data != null) {
							data.AddEffect((Value2_IDType)conf.type3, conf.operate, conf.value);
						}
					}
					break;
				case ValueType.宿舍:
					if (conf.type2 == 0) {
						DormtryData obj = this._event_info.args["obj"] as DormtryData;
						if (obj != null) {
							obj.AddEffect((Value3_IDType)conf.type3, conf.operate, conf.value);
						} else {
							foreach (DormtryData data in this._main_info.DormtryMgr.Datas.Values) {
								data.AddEffect((Value3_IDType)conf.type3, conf.operate, conf.value);
							}
						}
					} else {
						DormtryData data = this._main_info.DormtryMgr.GetData(conf.type2);
						if (data != null) {
							data.AddEffect((Value3_IDType)conf.type3, conf.operate, conf.value);
						}
					}
					break;
				case ValueType.图书馆:
					if (conf.type2 == 0) {
						// type3 101 acts on the library-wide LibraryMgr.Auto instead of a
						// per-library field: operate selects add, subtract or assign, and any
						// other operate leaves it unchanged. The break after the inner switch
						// leaves the whole case, so no per-library effect follows.
						if (conf.type3 == 101) {
							switch ((OperateType)conf.operate) {
								case OperateType.加:
									this._main_info.LibraryMgr.Auto.Value += conf.value;
									break;
								case OperateType.减:
									this._main_info.LibraryMgr.Auto.Value -= conf.value;
									break;
								case OperateType.等于:
									this._main_info.LibraryMgr.Auto.Value = conf.value;
									break;
							}
							break;
						}
						LibraryData obj = this._event_info.args["obj"] as LibraryData;
						if (obj != null) {
							obj.AddEffect((Value4_IDType)conf.type3, conf.operate, conf.value);
						} else {
							foreach (LibraryData data in this._main_info.LibraryMgr.Datas.Values) {
								data.AddEffect((Value4_IDType)conf.type3, conf.operate, conf.value);
							}
						}
					} else {
						LibraryData data = this._main_info.LibraryMgr.GetData(conf.type2);
						if (data != null) {
							data.AddEffect((Value4_IDType)conf.type3, conf.operate, conf.value);
						}
					}
					break;
				case ValueType.体育馆:
					if (conf.type2 == 0) {
						// Same 101 rule as the library, acting on StadiumMgr.Open.
						if (conf.type3 == 101) {
							switch ((OperateType)conf.operate) {
								case OperateType.加:
									this._main_info.StadiumMgr.Open.Value += conf.value;
									break;
								case OperateType.减:
									this._main_info.StadiumMgr.Open.Value -= conf.value;
									break;
								case OperateType.等于:
									this._main_info.StadiumMgr.Open.Value = conf.value;
									break;
							}
							break;
						}
						StadiumData obj = this._event_info.args["obj"] as StadiumData;
						if (obj != null) {
							obj.AddEffect((Value5_IDType)conf.type3, conf.operate, conf.value);
						} else {
							foreach (StadiumData data in this._main_info.StadiumMgr.Datas.Values) {
								data.AddEffect((Value5_IDType)conf.type3, conf.operate, conf.value);
							}
						}
					}
					else {
						StadiumData data = this._main_info.StadiumMgr.GetData(conf.type2);
						if (data != null) {
							data.AddEffect((Value5_IDType)conf.type3, conf.operate, conf.value);
						}
					}
					break;
				// The remaining areas follow the same pattern, each with its own value enum.
				case ValueType.服务:
					if (conf.type2 == 0) {
						ServiceData obj = this._event_info.args["obj"] as ServiceData;
						if (obj != null) {
							obj.AddEffect((Value6_IDType)conf.type3, conf.operate, conf.value);
						} else {
							foreach (ServiceData data in this._main_info.ServiceMgr.Datas.Values) {
								data.AddEffect((Value6_IDType)conf.type3, conf.operate, conf.value);
							}
						}
					} else {
						ServiceData data = this._main_info.ServiceMgr.GetData(conf.type2);
						if (data != null) {
							data.AddEffect((Value6_IDType)conf.type3, conf.operate, conf.value);
						}
					}
					break;
				case ValueType.社团:
					if (conf.type2 == 0) {
						AssociaData obj =  this._event_info.args["obj"] as AssociaData;
						if (obj != null) {
							obj.AddEffect((Value7_IDType)conf.type3, conf.operate, conf.value);
						} else {
							foreach (AssociaData data in this._main_info.AssociaMgr.Datas.Values) {
								data.AddEffect((Value7_IDType)conf.type3, conf.operate, conf.value);
							}
						}
					} else {
						AssociaData data = this._main_info.AssociaMgr.GetData(conf.type2);
						if (data != null) {
							data.AddEffect((Value7_IDType)conf.type3, conf.operate, conf.value);
						}
					}
					break;
				case ValueType.后勤:
					if (conf.type2 == 0) {
						LogistcData obj = this._event_info.args["obj"] as LogistcData;
						if (obj != null) {
							obj.AddEffect((Value8_IDType)conf.type3, conf.operate, conf.value);
						} else {
							foreach (LogistcData data in this._main_info.LogistcMgr.Datas.Values) {
								data.AddEffect((Value8_IDType)conf.type3, conf.operate, conf.value);
							}
						}
					} else {
						LogistcData data = this._main_info.LogistcMgr.GetData(conf.type2);
						if (data != null) {
							data.AddEffect((Value8_IDType)conf.type3, conf.operate, conf.value);
						}
					}
					break;
				case ValueType.合作:
					if (conf.type2 == 0) {
						CooperaData obj = this._event_info.args["obj"] as CooperaData;
						if (obj != null) {
							obj.AddEffect((Value9_IDType)conf.type3, conf.operate, conf.value);
						} else {
							foreach (CooperaData data in this._main_info.CooperaMgr.Datas.Values) {
								data.AddEffect((Value9_IDType)conf.type3, conf.operate, conf.value);
							}
						}
					} else {
						CooperaData data = this._main_info.CooperaMgr.GetData(conf.type2);
						if (data != null) {
							data.AddEffect((Value9_IDType)conf.type3, conf.operate, conf.value);
						}
					}
					break;
			}
		}

		// 检查条件
		private bool CheckCond(ThingCond conf, out object obj) {
			// obj stays null unless a random-pick condition succeeds.
			obj = null;
			// For a nonzero type2, one instance is checked by id, and a missing id fails. With
			// type2 zero and random above zero, every passing instance is gathered and one is
			// chosen into obj, failing on an empty list; otherwise the first passing instance
			// succeeds. An unknown type1 fails the condition.
			switch ((ValueType)(conf.type1)) {
				case ValueType.学校:
					// School conditions hand the whole condition to _main_info, which returns the
					// value to compare.
					return this.CheckCond(conf, this._main_info.CondValue(conf));
				case ValueType.学院:
					if (conf.type2 == 0) {
						if (conf.random > 0) {
							List<CollegeData> list = new List<CollegeData>();
							foreach (CollegeData data in this._main_info.CollegeMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value1_IDType)conf.type3))) {
									list.Add(data);
								}
							}
							// No passing college means the event cannot open; the pick below needs
							// a nonempty list.
							if (list.Count == 0) {
								return false;
							}
							// The chosen college goes out through obj; this branch evaluates every
							// college before choosing, unlike the any-match branch below, which
							// stops at the first pass.
							obj = list[CommonTool.Random(0, list.Count)];
							return true;
						} else {
							foreach (CollegeData data in this._main_info.CollegeMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value1_IDType)conf.type3))) {
									return true;
								}
							}
							return false;
						}
					} else {
						CollegeData data = this._main_info.CollegeMgr.GetData(conf.type2);
						if (data == null) return false;
						return this.CheckCond(conf, data.CondValue((Value1_IDType)conf.type3));
					}
				case ValueType.食堂:
					if (conf.type2 == 0) {
						if (conf.random > 0) {
							List<CanteenData> list = new List<CanteenData>();
							foreach (CanteenData data in this._main_info.CanteenMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value2_IDType)conf.type3))) {
									list.Add(data);
								}
							}
							if (list.Count == 0) {
								return false;
							}
							obj = list[CommonTool.Random(0, list.Count)];
							return true;
						} else {
							foreach (CanteenData data in this._main_info.CanteenMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value2_IDType)conf.type3))) {
									return true;
								}
							}
							return false;
						}
					} else {
						CanteenData data = this._main_info.CanteenMgr.GetData(conf.type2);
						if (data == null) return false;
						return this.CheckCond(conf, data.CondValue((Value2_IDType)conf.type3));
					}
				case ValueType.宿舍:
					if (conf.type2 == 0) {
						if (conf.random > 0) {
							List<DormtryData> list = new List<DormtryData>();
							foreach (DormtryData data in this._main_info.DormtryMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value3_IDType)conf.type3))) {
									list.Add(data);
								}
							}
							if (list.Count == 0) {
								return false;
							}
							obj = list[CommonTool.Random(0, list.Count)];
							return true;
						} else {
							foreach (DormtryData data in this._main_info.DormtryMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value3_IDType)conf.type3))) {
									return true;
								}
							}
							return false;
						}
					} else {
						DormtryData data = this._main_info.DormtryMgr.GetData(conf.type2);
						if (data == null) return false;
						return this.CheckCond(conf, data.CondValue((Value3_IDType)conf.type3));
					}
				case ValueType.图书馆:
					if (conf.type2 == 0) {
						// As in EffcHandle, type3 101 compares LibraryMgr.Auto itself and ignores
						// random.
						if (conf.type3 == 101) {
							return this.CheckCond(conf, this._main_info.LibraryMgr.Auto.Value);
						}
						if (conf.random > 0) {
							List<LibraryData> list = new List<LibraryData>();
							foreach (LibraryData data in this._main_info.LibraryMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value4_IDType)conf.type3))) {
									list.Add(data);
								}
							}
							if (list.Count == 0) {
								return false;
							}
							obj = list[CommonTool.Random(0, list.Count)];
							return true;
						} else {
							foreach (LibraryData data in this._main_info.LibraryMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value4_IDType)conf.type3))) {
									return true;
								}
							}
							return false;
						}
					} else {
						LibraryData data = this._main_info.LibraryMgr.GetData(conf.type2);
						if (data == null) return false;
						return this.CheckCond(conf, data.CondValue((Value4_IDType)conf.type3));
					}
				case ValueType.体育馆:
					if (conf.type2 == 0) {
						// Stadium type3 101 compares StadiumMgr.Open the same way.
						if (conf.type3 == 101) {
							return this.CheckCond(conf, this._main_info.StadiumMgr.Open.Value);
						}
						if (conf.random > 0) {
							List<StadiumData> list = new List<StadiumData>();
							foreach (StadiumData data in this._main_info.StadiumMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value5_IDType)conf.type3))) {
									list.Add(data);
								}
							}
							if (list.Count == 0) {
								return false;
							}
							obj = list[CommonTool.Random(0, list.Count)];
							return true;
						} else {
							foreach (StadiumData data in this._main_info.StadiumMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value5_IDType)conf.type3))) {
									return true;
								}
							}
							return false;
						}
					} else {
						StadiumData data = this._main_info.StadiumMgr.GetData(conf.type2);
						if (data == null) return false;
						return this.CheckCond(conf, data.CondValue((Value5_IDType)conf.type3));
					}
				case ValueType.服务:
					if (conf.type2 == 0) {
						if (conf.random > 0) {
							List<ServiceData> list = new List<ServiceData>();
							foreach (ServiceData data in this._main_info.ServiceMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value6_IDType)conf.type3))) {
									list.Add(data);
								}
							}
							if (list.Count == 0) {
								return false;
							}
							obj = list[CommonTool.Random(0, list.Count)];
							return true;
						} else {
							foreach (ServiceData data in this._main_info.ServiceMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value6_IDType)conf.type3))) {
									return true;
								}
							}
							return false;
						}
					} else {
						ServiceData data = this._main_info.ServiceMgr.GetData(conf.type2);
						if (data == null) return false;
						return this.CheckCond(conf, data.CondValue((Value6_IDType)conf.type3));
					}
				case ValueType.社团:
					if (conf.type2 == 0) {
						if (conf.random > 0) {
							List<AssociaData> list = new List<AssociaData>();
							foreach (AssociaData data in this._main_info.AssociaMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value7_IDType)conf.type3))) {
									list.Add(data);
								}
							}
							if (list.Count == 0) {
								return false;
							}
							obj = list[CommonTool.Random(0, list.Count)];
							return true;
						} else {
							foreach (AssociaData data in this._main_info.AssociaMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value7_IDType)conf.type3))) {
									return true;
								}
							}
							return false;
						}
					} else {
						AssociaData data = this._main_info.AssociaMgr.GetData(conf.type2);
						if (data == null) return false;
						return this.CheckCond(conf, data.CondValue((Value7_IDType)conf.type3));
					}
				case ValueType.后勤:
					if (conf.type2 == 0) {
						if (conf.random > 0) {
							List<LogistcData> list = new List<LogistcData>();
							foreach (LogistcData data in this._main_info.LogistcMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value8_IDType)conf.type3))) {
									list.Add(data);
								}
							}
							if (list.Count == 0) {
								return false;
							}
							obj = list[CommonTool.Random(0, list.Count)];
							return true;
						} else {
							foreach (LogistcData data in this._main_info.LogistcMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value8_IDType)conf.type3))) {
									return true;
								}
							}
							return false;
						}
					} else {
						LogistcData data = this._main_info.LogistcMgr.GetData(conf.type2);
						if (data == null) return false;
						return this.CheckCond(conf, data.CondValue((Value8_IDType)conf.type3));
					}
				case ValueType.合作:
					if (conf.type2 == 0) {
						if (conf.random > 0) {
							List<CooperaData> list = new List<CooperaData>();
							foreach (CooperaData data in this._main_info.CooperaMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value9_IDType)conf.type3))) {
									list.Add(data);
								}
							}
							if (list.Count == 0) {
								return false;
							}
							obj = list[CommonTool.Random(0, list.Count)];
							return true;
						} else {
							foreach (CooperaData data in this._main_info.CooperaMgr.Datas.Values) {
								if (this.CheckCond(conf, data.CondValue((Value9_IDType)conf.type3))) {
									return true;
								}
							}
							return false;
						}
					} else {
						CooperaData data = this._main_info.CooperaMgr.GetData(conf.type2);
						if (data == null) return false;
						return this.CheckCond(conf, data.CondValue((Value9_IDType)conf.type3));
					}
				default:
					return false;
			}
		}
		// 检查条件
		private bool CheckCond(ThingCond conf, long value) {
			// The measured value sits on the left and conf.value on the right: with compare 大于等于,
			// a value of 5 against conf.value 5 passes, while 大于 would fail. An unrecognised
			// compare code fails.
			switch ((CompareType)conf.compare) {
				case CompareType.大于:
					return value > conf.value;
				case CompareType.大于等于:
					return value >= conf.value;
				case CompareType.等于:
					return value == conf.value;
				case CompareType.不等于:
					return value != conf.value;
				case CompareType.小于:
					return value < conf.value;
				case CompareType.小于等于:
					return value <= conf.value;
				default:
					return false;
			}
		}
	}
}
